namespace SolraBex.Connections.Abstractions.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SolraBex.Connections.Abstractions.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string IDS_CONNECTION_CONFIGURATION_BUTTON {
            get {
                return ResourceManager.GetString("IDS_CONNECTION_CONFIGURATION_BUTTON", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_CONFIGURE {
            get {
                return ResourceManager.GetString("IDS_ERROR_CONFIGURE", resourceCulture);
            }
        }
        
        internal static string IDS_PAGE_CONFIGURATION {
            get {
                return ResourceManager.GetString("IDS_PAGE_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string IDS_SERVER_CONNECTION_WIZARD_RERUN_VERIFICATION {
            get {
                return ResourceManager.GetString("IDS_SERVER_CONNECTION_WIZARD_RERUN_VERIFICATION", resourceCulture);
            }
        }
        
        internal static string IDS_SOURCE_CONNECTION_WIZARD_FINISH_BUTTON {
            get {
                return ResourceManager.GetString("IDS_SOURCE_CONNECTION_WIZARD_FINISH_BUTTON", resourceCulture);
            }
        }
    }
}

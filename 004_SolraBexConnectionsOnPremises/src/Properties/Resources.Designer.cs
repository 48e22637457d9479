namespace SolraBex.Connections.OnPremises.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("SolraBex.Connections.OnPremises.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string IDS_ERROR_COMMAND {
            get {
                return ResourceManager.GetString("IDS_ERROR_COMMAND", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_VALIDATE_ADMIN_UPN {
            get {
                return ResourceManager.GetString("IDS_ERROR_VALIDATE_ADMIN_UPN", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_VALIDATE_EMPTY_PASSWORD {
            get {
                return ResourceManager.GetString("IDS_ERROR_VALIDATE_EMPTY_PASSWORD", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_VALIDATE_EWS_URL {
            get {
                return ResourceManager.GetString("IDS_ERROR_VALIDATE_EWS_URL", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_VALIDATE_EWS_URL_EMPTY {
            get {
                return ResourceManager.GetString("IDS_ERROR_VALIDATE_EWS_URL_EMPTY", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_VALIDATE_NOT_FOUND_UPN {
            get {
                return ResourceManager.GetString("IDS_ERROR_VALIDATE_NOT_FOUND_UPN", resourceCulture);
            }
        }
        
        internal static string IDS_ERROR_VALIDATE_PASSWORDS_MISMATCH {
            get {
                return ResourceManager.GetString("IDS_ERROR_VALIDATE_PASSWORDS_MISMATCH", resourceCulture);
            }
        }
        
        internal static string IDS_PAGE_CONNECTION {
            get {
                return ResourceManager.GetString("IDS_PAGE_CONNECTION", resourceCulture);
            }
        }
        
        internal static string IDS_PAGE_CREDENTIALS {
            get {
                return ResourceManager.GetString("IDS_PAGE_CREDENTIALS", resourceCulture);
            }
        }
    }
}

using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace EVVEREL.LogicSentenceControl.Properties
{
    /// <summary>
    ///   Clase de recurso fuertemente tipado, para buscar cadenas traducidas, etc.
    /// </summary>
    // StronglyTypedResourceBuilder generó automáticamente esta clase
    // a través de una herramienta como ResGen o Visual Studio.
    // Para agregar o quitar un miembro, edite el archivo .ResX y, a continuación, vuelva a ejecutar ResGen
    // con la opción /str o recompile su proyecto de VS.
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    [CompilerGenerated]
    public class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Devuelve la instancia de ResourceManager almacenada en caché utilizada por esta clase.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LogicSentenceControl.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Reemplaza la propiedad CurrentUICulture del subproceso actual para todas las
        ///   búsquedas de recursos mediante esta clase de recurso fuertemente tipado.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///    Add logic item
        /// </summary>
        public static string IDS_ADD_TOOLTIP
        {
            get { return ResourceManager.GetString("IDS_ADD_TOOLTIP", resourceCulture); }
        }

        /// <summary>
        ///   Ungroup items first
        /// </summary>
        public static string IDS_CANNOT_GROUP_MSG
        {
            get { return ResourceManager.GetString("IDS_CANNOT_GROUP_MSG", resourceCulture); }
        }
        /// <summary>
        ///   Field
        /// </summary>
        public static string IDS_COL_FIELD
        {
            get { return ResourceManager.GetString("IDS_COL_FIELD", resourceCulture); }
        }

        /// <summary>
        ///   Operator
        /// </summary>
        public static string IDS_COL_LOGIC_OPERATOR
        {
            get { return ResourceManager.GetString("IDS_COL_LOGIC_OPERATOR", resourceCulture); }
        }

        /// <summary>
        ///   Operator
        /// </summary>
        public static string IDS_COL_OPERATOR
        {
            get { return ResourceManager.GetString("IDS_COL_OPERATOR", resourceCulture); }
        }

        /// <summary>
        ///   Value
        /// </summary>
        public static string IDS_COL_VALUE
        {
            get { return ResourceManager.GetString("IDS_COL_VALUE", resourceCulture); }
        }

        /// <summary>
        ///    Delete clause
        /// </summary>
        public static string IDS_DELETE_CLAUSE
        {
            get { return ResourceManager.GetString("IDS_DELETE_CLAUSE", resourceCulture); }
        }

        /// <summary>
        ///    Error adding clause
        /// </summary>
        public static string IDS_ERR_ADD
        {
            get { return ResourceManager.GetString("IDS_ERR_ADD", resourceCulture); }
        }

        /// <summary>
        ///   Error grouping elements
        /// </summary>
        public static string IDS_ERR_GROUPING
        {
            get { return ResourceManager.GetString("IDS_ERR_GROUPING", resourceCulture); }
        }

        /// <summary>
        ///    No value defined
        /// </summary>
        public static string IDS_ERR_NO_VALUE_DEFINED
        {
            get { return ResourceManager.GetString("IDS_ERR_NO_VALUE_DEFINED", resourceCulture); }
        }

        /// <summary>
        ///   Error removing clause {0}
        /// </summary>
        public static string IDS_ERR_REMOVE
        {
            get { return ResourceManager.GetString("IDS_ERR_REMOVE", resourceCulture); }
        }

        /// <summary>
        ///   Items must be added using And or Or starting at the second row
        /// </summary>
        public static string IDS_ERR_SELECT_AND_OR_MSG
        {
            get { return ResourceManager.GetString("IDS_ERR_SELECT_AND_OR_MSG", resourceCulture); }
        }

        /// <summary>
        ///    Select a field for the condition
        /// </summary>
        public static string IDS_ERR_SELECT_FIELD_MSG
        {
            get { return ResourceManager.GetString("IDS_ERR_SELECT_FIELD_MSG", resourceCulture); }
        }

        /// <summary>
        ///   Select an operator for the condition
        /// </summary>
        public static string IDS_ERR_SELECT_OPERATOR_MSG
        {
            get { return ResourceManager.GetString("IDS_ERR_SELECT_OPERATOR_MSG", resourceCulture); }
        }

        /// <summary>
        ///   Error ungrouping elements
        /// </summary>
        public static string IDS_ERR_UNGROUPING
        {
            get { return ResourceManager.GetString("IDS_ERR_UNGROUPING", resourceCulture); }
        }

        /// <summary>
        ///   Error editing value
        /// </summary>
        public static string IDS_ERROR_EDIT_VALUE
        {
            get { return ResourceManager.GetString("IDS_ERROR_EDIT_VALUE", resourceCulture); }
        }

        /// <summary>
        ///   Group
        /// </summary>
        public static string IDS_GROUP
        {
            get { return ResourceManager.GetString("IDS_GROUP", resourceCulture); }
        }

        /// <summary>
        ///   Group items together
        /// </summary>
        public static string IDS_GROUP_TOOLTIP
        {
            get { return ResourceManager.GetString("IDS_GROUP_TOOLTIP", resourceCulture); }
        }

        /// <summary>
        ///    Insert clause above
        /// </summary>
        public static string IDS_INSERT_CLAUSE_ABOVE
        {
            get { return ResourceManager.GetString("IDS_INSERT_CLAUSE_ABOVE", resourceCulture); }
        }

        /// <summary>
        ///    Insert clause below
        /// </summary>
        public static string IDS_INSERT_CLAUSE_BELOW
        {
            get { return ResourceManager.GetString("IDS_INSERT_CLAUSE_BELOW", resourceCulture); }
        }

        /// <summary>
        ///   Items are already grouped
        /// </summary>
        public static string IDS_ITEMS_ARE_ALREADY_GROUPED
        {
            get { return ResourceManager.GetString("IDS_ITEMS_ARE_ALREADY_GROUPED", resourceCulture); }
        }

        /// <summary>
        ///    Remove logic item
        /// </summary>
        public static string IDS_REMOVE_TOOLTIP
        {
            get { return ResourceManager.GetString("IDS_REMOVE_TOOLTIP", resourceCulture); }
        }

        /// <summary>
        ///    Select at least two items to group
        /// </summary>
        public static string IDS_SELECT_AT_LEAST_TWO_ITEMS
        {
            get { return ResourceManager.GetString("IDS_SELECT_AT_LEAST_TWO_ITEMS", resourceCulture); }
        }

        /// <summary>
        ///   Ungroup
        /// </summary>
        public static string IDS_UNGROUP
        {
            get { return ResourceManager.GetString("IDS_UNGROUP", resourceCulture); }
        }

        /// <summary>
        ///   Ungroup items
        /// </summary>
        public static string IDS_UNGROUP_TOOLTIP
        {
            get { return ResourceManager.GetString("IDS_UNGROUP_TOOLTIP", resourceCulture); }
        }
    }
}

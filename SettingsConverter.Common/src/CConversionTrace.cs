using System.Collections.Generic;
using System.Linq;

namespace SettingsConverter.Common
{
    public enum EnumConversionResultState
    {
        Success,
        Warning,
        Error
    }

    /// <summary>
    /// One step of a conversion (a rule, the access rights, an upload) and how it went.
    /// </summary>
    public class CConversionTraceItem
    {
        public CConversionTraceItem(string strName)
            : this(strName, null, EnumConversionResultState.Success)
        {
        }

        public CConversionTraceItem(string strName, string strComment, EnumConversionResultState result)
        {
            Name = strName;
            Comment = strComment;
            Result = result;
        }

        /// <summary>
        /// An item telling how handing the converted settings on went.
        /// </summary>
        public static CConversionTraceItem CreateSubmitItem(string strName, string strComment, EnumConversionResultState result)
        {
            return new CConversionTraceItem(strName, strComment, result);
        }

        public string Name { get; private set; }

        public string Comment { get; private set; }

        public EnumConversionResultState Result { get; private set; }
    }

    /// <summary>
    /// The steps of a conversion in the order they were taken.
    /// </summary>
    public class CConversionTrace : List<CConversionTraceItem>
    {
        /// <summary>
        /// The machine whose settings were converted.
        /// </summary>
        public string Hostname { get; set; }

        public bool ErrorsOccured
        {
            get { return this.Any(item => item.Result == EnumConversionResultState.Error); }
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace ER.Shared.Common
{
    /// <summary>
    /// Reads the version written ahead of stored settings under the name older builds gave it
    /// ("Common.CSettingsVersion"); any other type loads as recorded.
    /// </summary>
    public class CSerializationLegacyVersionBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == "Common.CSettingsVersion")
                return typeof(CSettingsVersion);

            return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
        }
    }
}

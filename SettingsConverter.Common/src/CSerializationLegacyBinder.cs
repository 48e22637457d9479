using System;

namespace SettingsConverter.Common
{
    /// <summary>
    /// Reads second-generation settings: the rules model's old names (ER.Shared.Settings' binder)
    /// and the sent-items settings under the name the settings library once gave them.
    /// </summary>
    public class CSerializationLegacyBinder : ER.Shared.Settings.CSerializationLegacyBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == "ExchangeRulesLib.CSettingsSentItemsUpdater")
                return typeof(ER.Shared.Settings.CSettingsSentItemsUpdater);

            return base.BindToType(assemblyName, typeName);
        }
    }
}

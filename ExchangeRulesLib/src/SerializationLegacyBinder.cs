/*
 * Binds each type name during binary deserialization by assembly-qualified lookup. The name
 * ExchangeRulesLib.CSettingsSentItemsUpdater is redirected to the shared settings class instead.
 */
using System;
using System.Runtime.Serialization;


namespace ExchangeRulesLib
{
    public class SerializationLegacyBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // This overload of Type.GetType returns null instead of throwing when the type is not
            // found, and the case below overrides that result.
            Type typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
            switch (typeName)
            {
                case "ExchangeRulesLib.CSettingsSentItemsUpdater":
                    typeToDeserialize = typeof(ER.Shared.Settings.CSettingsSentItemsUpdater);
                    break;
                default:
                    break;
            }
            return typeToDeserialize;
        }
        
       
    }
}

/*
 * Supplies the shared service configuration with the product name from CProductConfig. Its service
 * lifecycle methods do nothing, and KillAfterSettingsChange is always false.
 */
using ER.Shared.Common;

namespace ExchangeRulesLib
{
    public class CServiceCommonConfig : IServiceCommonConfig
    {
        #region IServiceCommonConfig Members

        public string ProductName
        {
            get { return CProductConfig.ProductName; }
        }

        #endregion

        #region IService Members

        public void Create(IServicesContainer parentContainer)
        {
        }

        public bool KillAfterSettingsChange
        {
            get { return false; }
        }

        public void Reset()
        {
        }

        #endregion
    }
}

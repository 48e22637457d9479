/*
 * Combines the target Azure cloud, both configuration models and a flag that chooses which model
 * is active. SelectedApplicationId reads the application id from whichever model the flag selects.
 */
using EVVEREL.Patterns;
using Microsoft.Identity.Client;

namespace SolraBex.Connections.Office365.Models
{
    public class Office365ConnectionModel
    {
        private AzureCloudInstance m_cloud;

        public Office365ConnectionModel(AzureCloudInstance cloud, bool isManualConfiguration, Office365ConfigurationManualModel manualConfiguration, Office365ConfigurationAutoModel automaticConfiguration)
        {
            // Both models are checked here even though only one is active at a time, so callers
            // must build both; flipping IsManualConfiguration later then needs no new object.
            Ensure.ParamNotNull(automaticConfiguration, nameof(automaticConfiguration));
            Ensure.ParamNotNull(manualConfiguration, nameof(manualConfiguration));

            this.m_cloud = cloud;
            this.IsManualConfiguration = isManualConfiguration;
            this.ManualConfiguration = manualConfiguration;
            this.AutomaticConfiguration = automaticConfiguration;
        }

        public AzureCloudInstance Cloud
        {
            get => this.m_cloud;
            set => this.m_cloud = value;
        }

        public bool IsManualConfiguration { get; set; }

        /// <summary>
        /// This value is computed on every read, so it follows later changes to the flag or to
        /// either model. In automatic mode it goes through ApplicationDesc, so a null
        /// ApplicationDesc throws here.
        /// </summary>
        public string SelectedApplicationId
        {
            get
            {
                if (this.IsManualConfiguration)
                {
                    return this.ManualConfiguration.ClientId;
                }
                else
                {
                    return this.AutomaticConfiguration.ApplicationDesc.ApplicationId;
                }
            }
        }

        public Office365ConfigurationManualModel ManualConfiguration { get; set; }

        public Office365ConfigurationAutoModel AutomaticConfiguration { get; set; }
    }
}

/*
 * Holds the Azure clouds offered for selection and the one currently selected, which the cloud
 * page reads and writes. The incoming sequence is copied once into an ObservableCollection, and
 * SelectedCloud raises change notification through SetProperty.
 */
using EVVEREL.Patterns;
using Microsoft.Identity.Client;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class CtrlOffice365CloudTypeViewModel : SolraBex.Common.Mvvm.ViewModelBase
    {
        public ObservableCollection<SolraBex.Controls.ViewModels.ListItemModel<AzureCloudInstance>> Clouds { get; private set; }

        public AzureCloudInstance SelectedCloud
        {
            get => m_selectedCloud;
            set => SetProperty(ref m_selectedCloud, value);
        }

        public CtrlOffice365CloudTypeViewModel(
            IEnumerable<SolraBex.Controls.ViewModels.ListItemModel<AzureCloudInstance>> clouds
            )
        {
            Ensure.ParamNotNull(clouds, nameof(clouds));

            Clouds = new ObservableCollection<SolraBex.Controls.ViewModels.ListItemModel<AzureCloudInstance>>(clouds);
        }

        AzureCloudInstance m_selectedCloud;
    }
}

/*
 * Carries the user principal name the browse command reads after the picker closes.
 */
namespace SolraBex.Connections.OnPremises.ViewModels
{
    using SolraBex.Common.Mvvm;

    public class DlgAdUserPickerViewModel : ViewModelBase
    {
        public string UserPrincipalName { get; set; }
    }
}

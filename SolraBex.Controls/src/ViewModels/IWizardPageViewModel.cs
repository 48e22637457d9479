/*
 * Contract for a wizard page model: a read-only DisplayName and a Validate method that returns
 * bool.
 */
using System.ComponentModel;

namespace SolraBex.Controls.ViewModels
{
    public interface IWizardPageViewModel
    {
        string DisplayName
        {
            get;
        }

        bool Validate();
    }
}

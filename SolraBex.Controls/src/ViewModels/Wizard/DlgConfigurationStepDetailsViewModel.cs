/*
 * Data for the step details dialog: the step state and a copied list of rich-text inlines
 * describing it, with closing handled by DialogViewModel's OK and Cancel commands.
 */
using System.Collections.Generic;
using System.Windows.Documents;

namespace SolraBex.Controls.ViewModels.Wizard
{
    using EVVEREL.Patterns;

    public class DlgConfigurationStepDetailsViewModel : DialogViewModel
    {
        public ConfigurationState State { get; private set; }
        public IEnumerable<Inline> Description { get; private set; }

        public DlgConfigurationStepDetailsViewModel(ConfigurationState state, IEnumerable<Inline> description)
        {
            Ensure.ParamNotNull(description, "description");

            this.Description = new List<Inline>(description);
            this.State = state;
        }
    }
}

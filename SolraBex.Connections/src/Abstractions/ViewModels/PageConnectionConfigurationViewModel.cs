/*
 * Configuration page of the connection wizard that shows a list of configuration steps supplied by
 * the subclass. Each time the page is entered, the step list is rebuilt from GetConfiguratonSteps
 * and the steps state is reset to NotStarted.
 */
using SolraBex.Controls.ViewModels.Wizard;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using SolraBex.Common;
using SolraBex.Common.Mvvm;

namespace SolraBex.Connections.Abstractions.ViewModels
{
   /// <summary>
   /// Base class for PageConnectionConfigurationViewModel ViewModels
   /// </summary>
   public abstract class PageConnectionConfigurationViewModel : PageBaseViewModel
   {
      /// <summary>
      /// Created once in the constructor and reused across page visits; only its State and Steps
      /// are refreshed.
      /// </summary>
      public CtrlConfigurationStepsViewModel ContentControlViewModel { get; private set; }
      [SuppressMessage("Microsoft.Security", "CA2119:SealMethodsThatSatisfyPrivateInterfaces")]
      protected abstract IEnumerable<CtrlConfigurationStepViewModel> GetConfiguratonSteps();

      protected PageConnectionConfigurationViewModel(IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
         : base(SolraBex.Connections.Abstractions.Properties.Resources.IDS_PAGE_CONFIGURATION, serviceDialogs, serviceMessageBox)
      {
         ContentControlViewModel = new CtrlConfigurationStepsViewModel();
      }

      public override void OnPageEntered()
      {
         base.OnPageEntered();

         ContentControlViewModel.State = ConfigurationState.NotStarted;
         // Clearing before refilling keeps steps from an earlier visit from piling up, since
         // GetConfiguratonSteps runs again on every entry.
         ContentControlViewModel.Steps.Clear();
         foreach (var step in GetConfiguratonSteps())
            ContentControlViewModel.Steps.Add(step);
      }
   }
}

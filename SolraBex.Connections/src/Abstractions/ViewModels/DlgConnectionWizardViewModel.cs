/*
 * Turns the wizard's Finish command into a two-phase action driven by m_configurationState. The
 * first press runs the subclass's OnConfigureConnection through ConfigureConnection; later presses
 * either close the wizard or ask whether to rerun, depending on the stored result. While
 * configuration is running, the Cancel command only signals the CancellationRequested event, which
 * cancels the token passed to the subclass. The base Cancel handling runs only when no
 * configuration is in progress.
 */
using SolraBex.Common;
using SolraBex.Common.Mvvm;
using SolraBex.Controls.ViewModels.Wizard;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SolraBex.Connections.Abstractions.ViewModels
{
   /// <summary>
   /// Base class for DlgConnectionWizardViewModel ViewModels
   /// </summary>
   public abstract class DlgConnectionWizardViewModel : DlgWizardViewModel
   {
      protected abstract Task<ConfigurationState> OnConfigureConnection(CancellationToken cancellation);
      protected event Action CancellationRequested;
      /// <summary>
      /// True only while ConfigureConnection is awaiting the subclass, so OnCommandCancel knows to
      /// cancel the work instead of closing the wizard.
      /// </summary>
      protected bool m_bIsConfigurationRequested = false;
      /// <summary>
      /// Result of the last configuration run; it decides what the next Finish press does.
      /// </summary>
      protected ConfigurationState m_configurationState;
      private string m_strFinishButtonContent = SolraBex.Connections.Abstractions.Properties.Resources.IDS_CONNECTION_CONFIGURATION_BUTTON;

      /// <summary>
      /// When false, declining the rerun prompt after a Failure leaves the wizard open.
      /// </summary>
      protected bool m_bCanCloseWizardOnFailure = true;

      public string FinishButtonContent
      {
         get
         {
            return m_strFinishButtonContent;
         }
         protected set
         {
            SetProperty(ref m_strFinishButtonContent, value, "FinishButtonContent");
         }
      }

      protected DlgConnectionWizardViewModel(IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
         : base(serviceDialogs, serviceMessageBox)
      {
         m_bCanCancel = true;
      }

      protected override void OnSelectedPageIndexChanged(int nSelectedIndex)
      {
         // Entering the last page resets the state to NotStarted, so the next Finish press starts
         // a fresh configuration run even if an earlier one finished.
         if (nSelectedIndex == Pages.Count - 1)
         {
            FinishButtonContent = SolraBex.Connections.Abstractions.Properties.Resources.IDS_CONNECTION_CONFIGURATION_BUTTON;
            m_configurationState = ConfigurationState.NotStarted;
         }
         else
         {
            FinishButtonContent = SolraBex.Connections.Abstractions.Properties.Resources.IDS_SOURCE_CONNECTION_WIZARD_FINISH_BUTTON;
         }

         base.OnSelectedPageIndexChanged(nSelectedIndex);
      }

      /// <summary>
      /// Declared async void, so every exception must be handled here; the finally block re-enables
      /// the buttons that ConfigureConnection disables.
      /// </summary>
      protected override async void OnCommandOk()
      {
         try
         {
            switch (m_configurationState)
            {
               case ConfigurationState.NotStarted:
                  m_configurationState = await ConfigureConnection();
                  break;

               case ConfigurationState.Finished:
                  base.OnCommandOk();                  
                  break;

               // In both the Cancelling and Failure cases, only a Yes answer reruns; No or Cancel
               // falls through to closing the wizard.
               case ConfigurationState.Cancelling:
                  if (System.Windows.MessageBoxResult.Yes == MessageBoxService.ShowQuestion(SolraBex.Connections.Abstractions.Properties.Resources.IDS_SERVER_CONNECTION_WIZARD_RERUN_VERIFICATION,
                     System.Windows.MessageBoxButton.YesNoCancel))
                     m_configurationState = await ConfigureConnection();
                  else
                     base.OnCommandOk();
                  break;

               case ConfigurationState.Failure:

                  if (System.Windows.MessageBoxResult.Yes == MessageBoxService.ShowQuestion(SolraBex.Connections.Abstractions.Properties.Resources.IDS_SERVER_CONNECTION_WIZARD_RERUN_VERIFICATION,
                     System.Windows.MessageBoxButton.YesNoCancel))
                     m_configurationState = await ConfigureConnection();
                  else
                     if (m_bCanCloseWizardOnFailure)
                     base.OnCommandOk();
                  break;

               // A ResultUnconfirmed result makes Finish do nothing until the state is changed
               // elsewhere.
               case ConfigurationState.ResultUnconfirmed:
                  break;
               default:
                  break;
            }
         }
         catch (OperationCanceledException)
         {
            CommandCancel.Execute(null);
         }
         catch (Exception exception)
         {
            MessageBoxService.Show(exception, SolraBex.Connections.Abstractions.Properties.Resources.IDS_ERROR_CONFIGURE);
         }
         finally
         {
            CanMovePrevious = true;
            CanFinish = true;
         }
      }

      /// <summary>
      /// The event is raised first, so a running configuration sees the cancellation before the
      /// wizard decides whether to close.
      /// </summary>
      protected override void OnCommandCancel()
      {
         if (null != CancellationRequested)
            CancellationRequested();

         if (!m_bIsConfigurationRequested)
            base.OnCommandCancel();
      }

      protected async Task<ConfigurationState> ConfigureConnection()
      {
         // Declared outside the try so the finally block can unsubscribe it; if the failure
         // happens before assignment, removing a null handler is a no-op.
         Action handler = null;
         CanMovePrevious = false;
         CanFinish = false;
         FinishButtonContent = SolraBex.Connections.Abstractions.Properties.Resources.IDS_SOURCE_CONNECTION_WIZARD_FINISH_BUTTON;
         try
         {
            // The flag is set before the await, so a Cancel pressed during the run only cancels
            // the token.
            m_bIsConfigurationRequested = true;
            using (var cancellation = new CancellationTokenSource())
            {
               handler = () => cancellation.Cancel();
               CancellationRequested += handler;
               // The token source is disposed only after the awaited task completes, and the
               // finally block then unsubscribes the handler, so a later Cancel cannot touch a
               // disposed source.
               return await OnConfigureConnection(cancellation.Token);
            }
         }
         finally
         {
            CancellationRequested -= handler;
            m_bIsConfigurationRequested = false;
         }
      }
   }
}

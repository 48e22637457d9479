/*
 * View model for the wizard step where the user either signs in to Azure for automatic
 * registration or chooses manual registration. The login command picks the token provider for the
 * current Cloud from the dictionary given at construction and acquires a token. It then fills
 * UserEmailAddress, IsUserLogged and OAuthToken and raises OnUserLoggedAutoMode. Cloud and
 * OAuthToken are set from outside, by the page view model, before the command runs. ValidateInput
 * passes in manual mode or when a token is held, and otherwise shows a warning.
 */
using EVVEREL.Authentication;
using EVVEREL.Patterns;
using SolraBex.Common.Mvvm;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace SolraBex.Connections.Office365.ViewModels
{
    public class CtrlOffice365ApplicationRegistrationTypeViewModel : ViewModelBase
    {
        public event Action OnUserLoggedAutoMode;
        public event Action<bool> OnIsManualConfigurationChanged;

        public OAuthToken OAuthToken { get; set; }

        public AzureCloudInstance Cloud { get; set; }

        public bool IsManuallyRegistered
        {
            get { return m_bIsManuallyRegistered; }
            set
            {
                SetProperty(ref m_bIsManuallyRegistered, value);

                // The event is raised on every assignment, whether or not the value changed,
                // including the one the page makes in its constructor.
                OnIsManualConfigurationChanged?.Invoke(m_bIsManuallyRegistered);
            }
        }

        public string UserEmailAddress
        {
            get { return m_strUserEmailAddress; }
            // The input is trimmed before it is stored; a null value stays null.
            set { SetProperty(ref m_strUserEmailAddress, value?.Trim()); }
        }

        public bool IsLoggingInProgress
        {
            get { return m_bIsLoggingInProgress; }
            set { SetProperty(ref m_bIsLoggingInProgress, value); }
        }

        public bool IsUserLogged
        {
            get { return m_bIsUserLogged; }
            set { SetProperty(ref m_bIsUserLogged, value); }
        }

        public RelayCommand CommandAzureLogin
        {
            get; private set;
        }

        public CtrlOffice365ApplicationRegistrationTypeViewModel(
            Dictionary<AzureCloudInstance, ITokensProvider> applications,
            IMessageBoxService serviceMessageBox)
        {
            Ensure.ParamNotNull(applications, nameof(applications));
            Ensure.ParamNotNull(serviceMessageBox, nameof(serviceMessageBox));

            m_applications = applications;
            m_messageBoxService = serviceMessageBox;

            CommandAzureLogin = new RelayCommand(OnCommandAzureLogin);
            IsLoggingInProgress = false;
        }

        public virtual bool ValidateInput()
        {
            if (IsManuallyRegistered)
            {
                return true;
            }

            // Both the flag and a token are required, so a logged-in flag with a null token still
            // fails.
            if (IsUserLogged && OAuthToken != null)
            {
                return true;
            }

            // The warning depends on whether an address is known, for example one prefilled from
            // an earlier login, which is then named in the message.
            if (string.IsNullOrWhiteSpace(UserEmailAddress)) 
            {
                m_messageBoxService.ShowWarning(Properties.Resources.IDS_VALIDATION_ERROR_NEED_LOGIN);
            }
            else 
            { 
                m_messageBoxService.ShowWarning(string.Format(Properties.Resources.IDS_VALIDATION_ERROR_NEED_LOGIN_LOGGED_BEFORE, UserEmailAddress));
            }

            return false;
        }

        [SuppressMessage("Microsoft.Usage", "CA2200:Rethrow to preserve stack details", Justification = "Avoid losing Application storage on task rethrows")]
        public virtual async void OnCommandAzureLogin()
        {
            try
            {
                IsLoggingInProgress = true;

                // The key is checked before lookup, so a cloud without a token provider falls into
                // the general catch and shows the command error.
                if (!m_applications.ContainsKey(Cloud))
                {
                    throw new NotSupportedException();
                }

                OAuthToken oAuthToken = await m_applications[Cloud].AcquireTokenAsync(CancellationToken.None);

                // All three values are set before the event fires, so handlers already see the new
                // token and address.
                UserEmailAddress = oAuthToken.AccountName;
                IsUserLogged = true;
                OAuthToken = oAuthToken;

                OnUserLoggedAutoMode?.Invoke();
            }
            catch (MsalClientException ex) when ((ex.ErrorCode.IndexOf("authentication_canceled", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                //...just ignore.
                //...This exception is fired on cancel
            }
            catch (MsalServiceException ex) when ((ex.Message.IndexOf("unknown error", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                //...just ignore.
                //...This exception is fired on cancel
            }
            catch (MsalServiceException ex) when ((ex.ErrorCode.IndexOf("authentication_failed", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                //... login failed for some unknown reason. It's better to allow user to enter credentials manually

                if (Cloud == AzureCloudInstance.AzurePublic)
                {
                    m_messageBoxService.Show(ex, Properties.Resources.IDS_ERROR_WRONG_CLOUD_FOR_GERMAN_TENANT);
                }
                else
                {
                    m_messageBoxService.Show(ex, Properties.Resources.IDS_COMMAND_ERROR);
                }
            }
            catch (OperationCanceledException)
            {
                //...just ignore 
            }
            catch (Exception ex)
            {
                m_messageBoxService.Show(ex, Properties.Resources.IDS_COMMAND_ERROR);
            }
            finally
            {
                IsLoggingInProgress = false;
            }
        }

        string m_strUserEmailAddress = string.Empty;
        bool m_bIsManuallyRegistered;
        bool m_bIsLoggingInProgress;
        bool m_bIsUserLogged;

        protected readonly Dictionary<AzureCloudInstance, ITokensProvider> m_applications;
        protected readonly IMessageBoxService m_messageBoxService;
    }
}

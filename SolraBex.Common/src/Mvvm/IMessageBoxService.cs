using System;
using System.Windows;

namespace SolraBex.Common.Mvvm
{
    /// <summary>
    /// Message boxes shown for view models; the admin program supplies the implementation.
    /// </summary>
    public interface IMessageBoxService
    {
        void Show(Exception exception, string strMessage);

        void ShowError(string strMessage);

        void ShowWarning(string strMessage);

        MessageBoxResult ShowWarning(string strMessage, MessageBoxButton buttons);

        MessageBoxResult ShowQuestion(string strMessage, MessageBoxButton buttons);
    }
}

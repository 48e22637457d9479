/*
 * Backs a message box window: it holds the title, buttons, icon and rich content, and closes
 * through DialogViewModel when a button command runs.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Documents;

namespace SolraBex.Controls.ViewModels
{
    using SolraBex.Common.Mvvm;

    public class MessageBoxWindowViewModel : DialogViewModel
    {
        public MessageBoxButton Buttons { get; private set; }
        public MessageBoxImage Image { get; private set; }
        public string Title { get; private set; }
        public IEnumerable<Inline> ContentInlines { get; private set; }

        public RelayCommand<MessageBoxResult> CommandClick { get; private set; }

        public MessageBoxResult Result { get; private set; }

        public MessageBoxWindowViewModel(string strTitle, MessageBoxButton buttons, MessageBoxImage icon, 
            IEnumerable<Inline> inlines)
        {
            this.Image = icon;
            this.Buttons = buttons;
            this.Title = strTitle;
            // Copies the given inlines into a new list, so the content no longer depends on the
            // caller's sequence.
            this.ContentInlines = new List<Inline>(inlines);

            this.CommandClick = new RelayCommand<MessageBoxResult>(this.OnCommandClick);
        }

        /// <summary>
        /// Plain text becomes a single Run inline.
        /// </summary>
        public MessageBoxWindowViewModel(string strTitle, MessageBoxButton buttons, MessageBoxImage icon,
            string strMessage) : this(strTitle, buttons, icon, new Inline[] { new Run(strMessage) } )
        { }

        private void OnCommandClick(MessageBoxResult result)
        {
            try
            {
                // Result keeps the exact button pressed. The dialog result is true only for Yes or
                // OK, so No, Cancel and None all close with false.
                this.Result = result;
                this.PostViewModelClose(result == MessageBoxResult.Yes || result == MessageBoxResult.OK);
            }
            catch (Exception) { }
        }
    }
}

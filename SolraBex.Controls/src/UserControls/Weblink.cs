using System;
using System.Diagnostics;
using System.Windows.Documents;
using System.Windows.Navigation;

namespace SolraBex.Controls.UserControls
{
    /// <summary>
    /// Hyperlink that opens its address in the default browser. A missing or relative address
    /// gives a link that opens nothing.
    /// </summary>
    public class Weblink : Hyperlink
    {
        public Weblink(string strUrl, string strText) : base(new Run(strText))
        {
            if (Uri.TryCreate(strUrl, UriKind.Absolute, out Uri uri))
            {
                NavigateUri = uri;
            }
            RequestNavigate += OnRequestNavigate;
        }

        private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}

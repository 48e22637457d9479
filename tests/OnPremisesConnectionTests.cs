using System.Runtime.Serialization;
using SolraBex.Connections.OnPremises.ViewModels;
using Xunit;

namespace Backend.Tests
{
    // J22: the on-premises server page. It takes an IMessageBoxService, whose WPF enum signatures
    // Mono cannot load (neither in a class nor behind a proxy), so the page is made without its
    // constructor: no message box, and no server name, as from a model that has none.
    public class OnPremisesConnectionTests
    {
        [Fact]
        public void ServerPageBuildsTheUrlFromTheNameAndFlagsAnIpAddressInManualMode()
        {
            var page = (CtrlOnPremisesConnectionViewModel)FormatterServices.GetUninitializedObject(typeof(CtrlOnPremisesConnectionViewModel));

            page.UseManualConnection = true;
            Assert.False(page.IpAddressInUse);

            page.ExchangeServerName = "192.0.2.10";
            Assert.Equal("https://192.0.2.10/EWS/Exchange.asmx", page.ExchangeWebServicesUrl);
            Assert.True(page.IpAddressInUse);
            Assert.True(page.ValidateInput());

            page.UseManualConnection = false;
            Assert.False(page.IpAddressInUse);
            page.ExchangeServerName = "mail.example.com";
            Assert.Equal("https://mail.example.com/EWS/Exchange.asmx", page.ExchangeWebServicesUrl);
        }
    }
}

/*
 * Builds a TypeActivator over the test binaries' folder and checks that the interfaces it
 * activates act on the real Exchange transport objects passed in, then checks that a folder
 * holding no type library is rejected when the activator is built.
 */
using System;
using System.IO;
using ER.Shared.ExchangeServerProvider;
using ER.Shared.ExchangeServerProvider.Interfaces;
using Microsoft.Exchange.Data.Transport;
using Microsoft.Exchange.Data.Transport.Routing;
using Xunit;

namespace Backend.Tests
{
    // J8: the version-neutral type library, reached through TypeActivator as the agent reaches it.
    public class TypeLibTests
    {
        [Fact]
        public void ActivatorCreatesBlockerAndAsyncContextFromTheBuiltTypeLibrary()
        {
            // The activator is pointed at the test run's own base directory, so the type library
            // is looked for beside the test assemblies.
            TypeActivator activator = new TypeActivator( AppDomain.CurrentDomain.BaseDirectory );

            MailItem mailItem = new MailItem();
            mailItem.Recipients.Add( new RoutingAddress( "a@example.com" ) );
            mailItem.Recipients.Add( new RoutingAddress( "b@example.com" ) );
            // Two recipients are added first, so an empty list afterwards (count 0) shows Block
            // acted on this mail item and did not just find it empty.
            activator.Activate<IMessageBlocker>( new QueuedMessageEventSource(), mailItem ).Block();
            Assert.Equal( 0, mailItem.Recipients.Count );

            AgentAsyncContext context = new AgentAsyncContext();
            IAgentAsyncContextWrapper wrapper = activator.Activate<IAgentAsyncContextWrapper>( context );
            wrapper.Resume();
            wrapper.Complete();
            Assert.True( context.IsResumed );
            // WaitOne(0) polls without blocking and is true only if Complete has already signalled
            // the handle.
            Assert.True( context.Completed.WaitOne( 0 ) );
        }

        [Fact]
        public void ActivatorRefusesAFolderWithoutTypeLibrary()
        {
            // A new GUID-named folder under the temp path starts empty, so the constructor cannot
            // find a library in it.
            string folder = Path.Combine( Path.GetTempPath(), Guid.NewGuid().ToString() );
            Directory.CreateDirectory( folder );
            Exception ex = Assert.Throws<Exception>( () => new TypeActivator( folder ) );
            Assert.Equal( "Exchange type library not found", ex.Message );
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExchangeRulesLib;
using Microsoft.Exchange.Data.Transport;
using Microsoft.Exchange.Data.Transport.Routing;

namespace AgentHost
{
    /// <summary>
    /// Does the transport service's part, and no more: creates the agent factory and an agent,
    /// raises the submitted-message event for a mail item read from an .eml file (and again for
    /// every mail item the agent forks off), waits for the agent, writes the messages as the agent
    /// left them and prints the agent's trace from its log.
    /// Usage: AgentHost in.eml out.eml [accepted domain ...]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: AgentHost in.eml out.eml [accepted domain ...]");
                return 1;
            }

            string strLog = Path.Combine(new CSettingsRootFolderPath(EnumSettingsFolderLocation.locationDefault).Value, "Logs", string.Format("Agent_{0:yyyyMMdd}.log", DateTime.Now));
            long nLogStart = File.Exists(strLog) ? new FileInfo(strLog).Length : 0;

            MailItem mailItem;
            using (FileStream input = File.OpenRead(args[0]))
            {
                mailItem = MailItem.Load(input);
            }

            RoutingAgentFactory factory = new Agent.CAgentFactory();
            SmtpServer server = new SmtpServer(Environment.MachineName, args.Skip(2));
            List<MailItem> processed = new List<MailItem>();
            Submit(factory, server, mailItem, processed);

            for (int i = 0; i < processed.Count; i++)
            {
                string strOutput = i == 0 ? args[1] : Path.ChangeExtension(args[1], null) + "-" + (i + 1) + Path.GetExtension(args[1]);
                using (FileStream output = File.Create(strOutput))
                {
                    processed[i].Save(output);
                }
                Console.WriteLine("Written {0} for {1}", strOutput, string.Join(", ", processed[i].Recipients.Select(r => r.Address.ToString())));
            }

            if (File.Exists(strLog))
            {
                using (FileStream log = new FileStream(strLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    log.Seek(nLogStart, SeekOrigin.Begin);
                    Console.Write(new StreamReader(log).ReadToEnd());
                }
            }
            return 0;
        }

        private static void Submit(RoutingAgentFactory factory, SmtpServer server, MailItem mailItem, List<MailItem> processed)
        {
            RoutingAgent agent = factory.CreateAgent(server);
            SubmittedMessageEventSource source = new SubmittedMessageEventSource(mailItem);
            agent.RaiseSubmittedMessage(source, new QueuedMessageEventArgs(mailItem));
            if (agent.AsyncContext != null)
            {
                agent.AsyncContext.Completed.WaitOne();
            }
            processed.Add(mailItem);

            foreach (MailItem forked in source.ForkedMailItems)
            {
                Submit(factory, server, forked, processed);
            }
        }
    }
}

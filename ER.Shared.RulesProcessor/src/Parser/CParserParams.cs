/*
 * Bundles the sender's directory data, the message, the log file and the services container, which
 * both parsers pass on to their tree executors.
 */
using ER.Shared.AD;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Parser
{
    public class CParserParams
    {
        /// <summary>
        /// These fields are public and can be reassigned; the properties below only read them back.
        /// </summary>
        public UserAdData m_senderData;
        public IMessage m_message;
        public IAgentLogFile m_logFile;
        public IServicesContainer m_services;

        public CParserParams(UserAdData senderData, IMessage message, IAgentLogFile logFile, IServicesContainer services)
        {
            m_senderData = senderData;
            m_message = message;
            m_logFile = logFile;
            m_services = services;
        }

        public UserAdData SenderData
        {
            get { return m_senderData; }
        }

        public IMessage Message
        {
            get { return m_message; }
        }

        public IAgentLogFile LogFile
        {
            get { return m_logFile; }
        }

        public IServicesContainer Services
        {
            get { return m_services; }
        }
    }
}

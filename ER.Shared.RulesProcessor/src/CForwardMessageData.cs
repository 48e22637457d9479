/*
 * Holds the recipients and subject for forwarding a message as two plain read-write properties
 * with no checks; both stay null until set.
 */
using C2Common;
using ER.Shared.RulesProcessor.Trace;
using ER.Shared.Settings.Actions;
using Common = ER.Shared.Common;
using ER.Shared.Common;


namespace ER.Shared.RulesProcessor
{
    public class CForwardMessageData
    {
        private CAddressVector recipients;
        private string m_strSubject;

        public CAddressVector Recipients
        {
            get { return recipients; }
            set { recipients = value; }
        }
        public string Subject
        {
            get { return m_strSubject; }
            set { m_strSubject = value; }
        }
	}
}

/*
 * Adapter that sends the converter's error and info messages to the installer session log, writing
 * both kinds the same way and logging nothing when it holds no session.
 */
using ER.Converter;
using WixToolset.Dtf.WindowsInstaller;

namespace ExchangeRulesCA
{
    internal class MSILog : IConversionLog
    {
        Session m_session;
        public MSILog(Session session)
        {
            m_session = session;
        }

        public void LogErrorMessage(string strMessage)
        {
            Log(strMessage);
        }

        public void LogInfoMessage(string strMessage)
        {
            Log(strMessage);
        }

        private void Log(string strMessage)
        {
            if (m_session != null)
                m_session.Log(strMessage);
        }
    }
}

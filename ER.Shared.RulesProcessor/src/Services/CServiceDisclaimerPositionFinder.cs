using ER.Shared.Common;
using C2Common;
using C2Common.LogFile;

namespace ER.Shared.RulesProcessor.Services
{
    /// <summary>
    /// Lazily creates one finder per text format. Each finder has its own lock, so different
    /// formats can be processed in parallel while calls on the same format are serialized.
    /// </summary>
    internal class CServiceDisclaimerPositionFinder : IService
    {
        #region Members
        private object m_syncRootHtml = new object();
        private object m_syncRootPureText = new object();
        private object m_syncRootRtf = new object();

        private TextProcessors.CDisclaimerPositionFinderHtml m_finderHtml;
        private TextProcessors.CDisclaimerPositionFinderPureText m_finderPureText;
        private TextProcessors.CDisclaimerPositionFinderRtf m_finderRtf;
        #endregion

        #region IService interface implementation
        // IService interface implementation
        public void Create(IServicesContainer parentContainer)
        {
        }

        public void Reset()
        {
        }

        public bool KillAfterSettingsChange
        {
            get { return false; }
        }
        #endregion

        #region Operations
        /// <summary>
        /// Proceeds find operation for Html text.
        /// </summary>
        /// <param name="logFile">Log file.</param>
        /// <param name="strData">Text to process.</param>
        /// <returns>Find operation result.</returns>
        public TextProcessors.CDisclaimerPositionFinderResult FindInHtml(IC2LogFile2 logFile, string strData)
        {
            lock (m_syncRootHtml)
            {
                if (m_finderHtml == null)
                    m_finderHtml = new TextProcessors.CDisclaimerPositionFinderHtml(logFile);

                return m_finderHtml.Proceed(strData);
            }
        }

        /// <summary>
        /// Proceeds find operation for PureText text.
        /// </summary>
        /// <param name="logFile">Log file.</param>
        /// <param name="strData">Text to process.</param>
        /// <returns>Find operation result.</returns>
        public TextProcessors.CDisclaimerPositionFinderResult FindInPureText(IC2LogFile2 logFile, string strData)
        {
            lock (m_syncRootPureText)
            {
                if (m_finderPureText == null)
                    m_finderPureText = new TextProcessors.CDisclaimerPositionFinderPureText(logFile);

                return m_finderPureText.Proceed(strData);
            }
        }

        /// <summary>
        /// Proceeds find operation for Rtf text.
        /// </summary>
        /// <param name="logFile">Log file.</param>
        /// <param name="strData">Text to process.</param>
        /// <returns>Find operation result.</returns>
        public TextProcessors.CDisclaimerPositionFinderResult FindInRtf(IC2LogFile2 logFile, string strData)
        {
            lock (m_syncRootRtf)
            {
                if (m_finderRtf == null)
                    m_finderRtf = new TextProcessors.CDisclaimerPositionFinderRtf(logFile);

                return m_finderRtf.Proceed(strData);
            }
        }
        #endregion
    }
}

using System;
using System.IO;
using System.Linq;
using C2Common;
using C2Common.LogFile;
using ER.Shared.Common;

namespace Agent
{
    /// <summary>
    /// The agent's log: one file a day in the Logs folder of the settings, keeping the newest
    /// MaxLogCount files.
    /// </summary>
    public class CAgentLogFile : CC2LogFile, IAgentLogFile
    {
        public CAgentLogFile(string strFolder, EnumC2LogFileLevel level, long nMaxLogCount)
            : base(Path.Combine(strFolder, string.Format("Agent_{0:yyyyMMdd}.log", DateTime.Now)), level)
        {
            foreach (string strOld in Directory.GetFiles(strFolder, "Agent_*.log").OrderByDescending(f => f).Skip((int)Math.Max(1, nMaxLogCount)))
            {
                File.Delete(strOld);
            }
        }
    }
}

using C2Common.LogFile;

namespace ER.Shared.Common
{
    /// <summary>
    /// The log of the message-processing agent.
    /// </summary>
    public interface IAgentLogFile : IC2LogFile2
    {
    }
}

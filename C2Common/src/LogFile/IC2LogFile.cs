using System;

namespace C2Common.LogFile
{
    /// <summary>
    /// A log the program writes its progress and errors to.
    /// </summary>
    public interface IC2LogFile
    {
        void LogInfoMessage(string strMessage);

        void LogInfoMessage(string strMessage, EnumC2LogFileLevel level);

        void LogErrorMessage(string strMessage);

        void LogException(Exception ex, string strMessage);
    }

    public interface IC2LogFile2 : IC2LogFile
    {
        void LogException(Exception ex);
    }
}

// Stand-in for WixToolset.Dtf.WindowsInstaller's custom action types (not served): the attribute
// marking an entry point, and the results and message types with Windows Installer's values.
using System;

namespace WixToolset.Dtf.WindowsInstaller
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
    }

    public enum ActionResult
    {
        Success = 0,
        SkipRemainingActions = 259,
        Failure = 1603,
        NotExecuted = 1626
    }

    public enum InstallMessage
    {
        ActionData = 0x09000000
    }
}

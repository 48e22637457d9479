/*
 * Declares where content filters search, and which settings subfolder CSettingsRootFolderPath
 * resolves.
 */
using System;

namespace ExchangeRulesLib
{
    [Serializable()]
    public enum ContentFilterSearchType
    {
        searchInSubject,
        searchInBody,
        searchInSubjectAndBody
    }

    public enum EnumSettingsFolderLocation
    {
        locationDefault,
        locationRemoteAccess,
        locationExport,
        locationImport
    }
}

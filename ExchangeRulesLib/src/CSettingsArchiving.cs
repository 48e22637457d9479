/*
 * Holds the archiving options as a binary-serializable object whose defaults are set in the
 * constructor. Its dirty indicator is left out of serialization.
 */
using System;
using Common = ER.Shared.Common;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace ExchangeRulesLib
{
    [Serializable()]
    public class CSettingsArchiving : Common.IDirtyIndicatorHost
    {
        public bool ArchivingActivated { get; set; }
        public string ArchiveFolderPath { get; set; }
        public bool DeleteOldMessages { get; set; }
        public int DeleteOldMessagesDaysCount { get; set; }
        public string EmlFilenameFormat { get; set; }

        public CSettingsArchiving()
        {
            ArchivingActivated = false;
            DeleteOldMessages = true;
            DeleteOldMessagesDaysCount = 30;
            EmlFilenameFormat = "[sender]_[recipients]_[subject]";

            // CodeBase is a file URI, and GetDirectoryName turns its slashes into backslashes,
            // which leaves a file:\ prefix before the drive. The Replace below strips that prefix,
            // so the default becomes a plain path such as C:\App\Archive.
            string currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            ArchiveFolderPath = Path.Combine(currentDir, "Archive");
            ArchiveFolderPath = ArchiveFolderPath.Replace("file:\\", "");
        }

        /// <summary>
        /// string.Clone returns the same instance, which is harmless because strings are immutable.
        /// Throws NullReferenceException if either string property is null. The clone keeps the
        /// fresh dirty indicator from its own field initializer.
        /// </summary>
        public CSettingsArchiving Clone()
        {
            CSettingsArchiving clone = new CSettingsArchiving();
            clone.ArchiveFolderPath = (string)ArchiveFolderPath.Clone();
            clone.ArchivingActivated = ArchivingActivated;
            clone.DeleteOldMessages = DeleteOldMessages;
            clone.DeleteOldMessagesDaysCount = DeleteOldMessagesDaysCount;
            clone.EmlFilenameFormat = (string)EmlFilenameFormat.Clone();
            return clone;
        }

        /// <summary>
        /// Skipped by binary serialization, and field initializers do not run during
        /// deserialization, so after a load this is null until DirtyIndicator is assigned.
        /// </summary>
        [NonSerialized]
        protected Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();

        public Common.CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }
    }
}

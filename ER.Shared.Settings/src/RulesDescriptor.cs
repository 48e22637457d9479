/*
 * Keeps an ordered list of rule descriptions and stores it either inline in one binary stream or
 * as one folder per rule. The StreamingContext decides which: a CSerializationAdditionalData
 * payload selects folders, anything else the inline form. The container passes one CDirtyIndicator
 * to its rules, and each rule passes it on to its options and schedule, which passes it to its
 * date ranges. Setters and list changes such as Add, Remove and Swap set IsDirty before they
 * change data. Remove and Rename queue folder names that the next folder save deletes.
 * CRuleDesc.OnDeserialized moves a stored date range list into a Schedule built on
 * CScheduleSimpleFromToDesc.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using ER.Shared.Common;
using ER.Shared.Settings.Scheduler;

namespace ER.Shared.Settings
{
    /// <summary>
    /// Add, AddRange and Remove hide List's versions with new. Calls made through a
    /// List&lt;CRuleDesc&gt; or IList reference reach the base methods and skip dirty marking, the
    /// indicator hand-off and folder removal tracking.
    /// </summary>
    [Serializable]
    public class CRuleDescContainer
    : List<CRuleDesc>
    , ISerializable
    , IDirtyIndicatorHost
    {
        /// <summary>
        /// Not serialized, and the deserializing constructor leaves it null, so the IsDirty writes
        /// below are skipped until DirtyIndicator is assigned.
        /// </summary>
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator;
        /// <summary>
        /// Folder names of the form "name-ID", queued by Remove and Rename and deleted by
        /// SerializeToDisk. Its initializer runs in every constructor, including the deserializing
        /// one.
        /// </summary>
        private List<string> m_rulesRemoved = new List<string>();
        /// <summary>
        /// Filled only by DeserializeFromDisk, mapping each loaded rule to the rule.dat path it was
        /// read from.
        /// </summary>
        private Dictionary<CRuleDesc, string> m_listRulesDataFilesPaths;

        public CRuleDescContainer()
            : base()
        {
            // The container starts with its own indicator, so changes made before a shared one is
            // assigned are still recorded.
            m_dirtyIndicator = new CDirtyIndicator();
        }
        public CRuleDescContainer(CDirtyIndicator dirtyIndicator)
            : base()
        {
            m_dirtyIndicator = dirtyIndicator;
        }

        /// <summary>
        /// Marks dirty, then gives the rule the container's indicator, so later edits to the rule
        /// flag the same object. A null rule throws here before it is inserted.
        /// </summary>
        public new void Add(CRuleDesc rule)
        {
            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
            rule.DirtyIndicator = m_dirtyIndicator;
            base.Add(rule);
        }
        public new void AddRange(IEnumerable<CRuleDesc> collection)
        {
            // A null collection is ignored without marking dirty. Otherwise the collection is
            // walked twice, once below and once by base.AddRange.
            if (collection == null)
                return;

            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;

            foreach (CRuleDesc rule in collection)
                rule.DirtyIndicator = m_dirtyIndicator;
            base.AddRange(collection);
        }
        public new void Remove(CRuleDesc rule)
        {
            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;

            // Queues the rule's folder name, built the same way SerializeToDisk builds it; e.g.
            // name "a/b" with ID "X" queues "a_b-X". The name is queued even if the rule was not
            // in the list.
            string strValidName = RemoveInvalidPathCharsFromRuleName(rule.Name);
            m_rulesRemoved.Add(string.Format("{0}-{1}", strValidName, rule.ID));
            base.Remove(rule);
        }
        public CRuleDesc Find(string Id)
        {
            // Returns the first rule whose ID equals Id exactly, or null.
            return Find((r) => r.ID == Id);
        }
        public CRuleDesc[] GetAllItems()
        {
            CRuleDesc[] arrRules = new CRuleDesc[this.Count];
            CopyTo(arrRules, 0);
            return arrRules;
        }
        public CRuleStub[] GetAllItemsStubs()
        {
            // Stubs copy ID and Name at call time; later renames do not reach them.
            CRuleStub[] arrRules = new CRuleStub[this.Count];
            for (int ii = 0; ii < Count; ++ii)
            {
                arrRules[ii] = new CRuleStub(this[ii]);
            }
            return arrRules;
        }

        public void Swap(int iIndex1, int iIndex2)
        {
            // Out-of-range indexes return silently and leave the dirty flag alone.
            if ((iIndex1 < 0) || (iIndex2 < 0) ||
                (iIndex1 >= this.Count) || (iIndex2 >= this.Count))
                return;

            // Indexer assignments go straight to List, so the dirty mark must be set here.
            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;

            CRuleDesc ruleDesc1 = this[iIndex1];
            CRuleDesc ruleDesc2 = this[iIndex2];
            this[iIndex1] = ruleDesc2;
            this[iIndex2] = ruleDesc1;
        }
        public void Replace(int iIndex, CRuleDesc ruleNew)
        {
            // An out-of-range index is ignored. The replaced rule's folder is not queued for
            // deletion, and the new rule gets the container's indicator.
            if ((iIndex < 0) || (iIndex >= Count))
                return;

            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;

            ruleNew.DirtyIndicator = m_dirtyIndicator;
            this[iIndex] = ruleNew;
        }
        #region serialization/deserialization methods
        public CRuleDescContainer(SerializationInfo info, StreamingContext context)
        {
            // Same payload test as GetObjectData, so the reading side must use the same kind of
            // context as the writing side.
            CSerializationAdditionalData serializationData = context.Context as CSerializationAdditionalData;
            if (serializationData != null)
            {
                DeserializeFromDisk(info, serializationData);
            }
            else
            {
                DeserializeFromBinaryData(info);
            }
        }
        private void DeserializeFromBinaryData(SerializationInfo info)
        {
            // Reads the count and the "rule0", "rule1", ... entries written by
            // SerializeToBinaryData. Add still sees a null indicator here, so it marks nothing and
            // hands null to each rule.
            Int32 version =  info.GetInt32("version");
            Int64 count = info.GetInt32("size");
            for (Int64 ii=0; ii<count; ++ii)
            {
                CRuleDesc rule = info.GetValue(string.Format("rule{0}", ii), typeof(CRuleDesc)) as CRuleDesc;
                Add(rule);
            }
        }
        private void DeserializeFromDisk(SerializationInfo info, CSerializationAdditionalData serializationData)
        {
            m_listRulesDataFilesPaths = new Dictionary<CRuleDesc, string>();
            // Entries under "rulesDirs" are folder names relative to the folder of the file being
            // read.
            string strAppDir = System.IO.Path.GetDirectoryName(serializationData.DataFilePath);
            Int32 version = info.GetInt32("version");

            List<string> listRulesDirs;
            listRulesDirs = info.GetValue("rulesDirs", typeof(List<string>)) as List<string>;
            if (listRulesDirs == null)
                return;

            foreach (string strRuleDirName in listRulesDirs)
            {
                string strRuleDirPath = System.IO.Path.Combine(strAppDir, strRuleDirName);
                // Missing folders, folders without rule.dat and empty rule.dat files are skipped
                // without error.
                if (!Directory.Exists(strRuleDirPath))
                    continue;
                string strRuleDataPath = System.IO.Path.Combine(strRuleDirPath, "rule.dat");
                if (!File.Exists(strRuleDataPath))
                    continue;

                using (FileStream fs = new FileStream(strRuleDataPath,FileMode.Open, FileAccess.Read))
                    if (fs.Length > 0)
                    {
                        // Each rule gets its own formatter, whose context carries that rule.dat
                        // path as a CSerializationAdditionalData. The formatter uses the Simple
                        // assembly format and CSerializationLegacyBinder.
                        BinaryFormatter formatter = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, new CSerializationAdditionalData(strRuleDataPath)));
                        formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                        formatter.Binder = new CSerializationLegacyBinder();
                        CRuleDesc rule = formatter.Deserialize(fs) as CRuleDesc;
                        Add(rule);
                        m_listRulesDataFilesPaths.Add(rule, strRuleDataPath);
                    }
            }
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            CSerializationAdditionalData serializationData = context.Context as CSerializationAdditionalData;
            if (serializationData != null)
            {
                // Called by the formatter. A CSerializationAdditionalData payload writes folders
                // and only their names into this stream; any other context writes the rules
                // inline.
                SerializeToDisk(info, serializationData);
            }
            else
            {
                SerializeToBinaryData(info);
            }
        }
        private void SerializeToBinaryData(SerializationInfo info)
        {
            // Writes "version", "size" and one entry per rule; e.g. two rules give size 2 and keys
            // "rule0" and "rule1", read back in the same order.
            Int64 ui64Version = 1;
            Int64 ui64Size = Count;

            info.AddValue("version", ui64Version);
            info.AddValue("size", ui64Size);

            int ii=0;
            foreach (CRuleDesc rule in this)
            {
                info.AddValue(string.Format("rule{0}", ii++), rule, typeof(CRuleDesc));
            }
        }

        private void SerializeToDisk(SerializationInfo info, CSerializationAdditionalData serializationData)
        {
            // Works in three passes: it creates a folder per rule and records the folder names,
            // then writes each rule to rule.dat, then deletes queued folders. Rule folders sit
            // beside the file named in DataFilePath.
            string strAppDir = Path.GetDirectoryName(serializationData.DataFilePath);
            Int64 ui64Version = 1;
            info.AddValue("version", ui64Version);

            // Generate rules directories
            Dictionary<CRuleDesc, string> listRulesPaths = new Dictionary<CRuleDesc, string>();
            List<string> listRulesDirs = new List<string>();
            foreach (CRuleDesc rule in this)
            {
                try
                {
                    // Remove unwanted characters from rule name - since we are using it in file path
                    string strName = RemoveInvalidPathCharsFromRuleName(rule.Name);

                    // The folder is named from the cleaned name, "-" and the ID; e.g. "My rule"
                    // with ID "X" gives "My rule-X". Rules that share a name therefore get
                    // separate folders as long as their IDs differ.
                    string strRuleDir = Path.Combine(strAppDir, strName + "-" + rule.ID);
                    if (!Directory.Exists(strRuleDir))
                    {
                        try
                        {
                            Directory.CreateDirectory(strRuleDir);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception(string.Format("Failed to create directory '{0}'", strAppDir), ex);
                        }
                    }

                    // Adding the same rule instance twice throws, and the outer catch reports it
                    // as a failure to save that rule.
                    listRulesPaths.Add(rule, strRuleDir);
                    // Only the folder name is stored; DeserializeFromDisk rejoins it to the folder
                    // of the file being read.
                    string strRulesDirName = Path.GetFileName(strRuleDir);
                    listRulesDirs.Add(strRulesDirName);
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Failed to save rule '{0}'.", rule.Name), ex);
                }
            }

            info.AddValue("rulesDirs", listRulesDirs);

            // Serialize rules to rules dir
            foreach (CRuleDesc rule in listRulesPaths.Keys)
            {
                string strDir = null;
                listRulesPaths.TryGetValue(rule, out strDir);
                if (!string.IsNullOrEmpty(strDir))
                {
                    string strRuleDataFilePath = Path.Combine(strDir, "rule.dat");
                    // FileMode.Create truncates an existing rule.dat, so each save rewrites the
                    // rule completely.
                    using (FileStream fs = new FileStream(strRuleDataFilePath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        // The context carries this rule.dat path, matching what
                        // DeserializeFromDisk passes when it reads the file back.
                        System.Runtime.Serialization.IFormatter formatter = new BinaryFormatter(null, new StreamingContext(StreamingContextStates.File, 
                            new CSerializationAdditionalData(strRuleDataFilePath)));
                        formatter.Serialize(fs, rule);
                        fs.Flush();
                        fs.Close();
                    }
                }
            }

            // Delete rules dirs that were removed from the collection, except those a current rule was just written to
            foreach (string strRuleToDelete in m_rulesRemoved)
            {
                string strRuleDir = Path.Combine(strAppDir, strRuleToDelete);
                // The name check keeps a folder that was just written. For example, renaming "Old"
                // (ID X) to "Old " queues "Old-X", but the trimmed new name also gives "Old-X",
                // which is in listRulesDirs.
                if (Directory.Exists(strRuleDir) && !listRulesDirs.Contains(strRuleToDelete, StringComparer.OrdinalIgnoreCase))
                {
                    Directory.Delete(strRuleDir, true);
                }
            }
            // Cleared only after every write and delete succeeds, so an exception above leaves the
            // queue for the next save.
            m_rulesRemoved.Clear();
        }
        #endregion
        #region IDirtyIndicatorHost Members
        /// <summary>
        /// Setting it pushes the same indicator into every rule held now; rules added later get it
        /// through Add, AddRange or Replace.
        /// </summary>
        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;
                foreach (CRuleDesc rule in this)
                {
                    rule.DirtyIndicator = m_dirtyIndicator;
                }
            }
        }
        #endregion
        /// <summary>
        /// Trims the name, then replaces each character from Path.GetInvalidFileNameChars, a set
        /// that depends on the platform, with '_'; e.g. " a/b " gives "a_b". A null name throws.
        /// </summary>
        protected string RemoveInvalidPathCharsFromRuleName(string strName)
        {
            string strRes = strName.Trim();

            char[] arrInvalidChars = Path.GetInvalidFileNameChars();
            foreach (char iCh in arrInvalidChars)
            {
                strRes = strRes.Replace(iCh, '_');
            }
            return strRes;
        }
        #region GUI methods
        /// <summary>
        /// The current folder name is queued before Name changes, because it cannot be rebuilt from
        /// the new name. The Name setter marks the rule dirty.
        /// </summary>
        public void Rename(CRuleDesc selectedRule, string ruleName)
        {
            // remember to remove old valid name dir
            string strValidName = RemoveInvalidPathCharsFromRuleName(selectedRule.Name);
            m_rulesRemoved.Add(string.Format("{0}-{1}", strValidName, selectedRule.ID));
            selectedRule.Name = ruleName;
        }
        #endregion
        #region GetItemsOfType<T>
        /// <summary>
        /// Matches the exact runtime type, so subclasses of T are left out; e.g. asking for
        /// CRuleDesc skips any rule whose type derives from it. A null match accepts every rule of
        /// that type, and no matches return null rather than an empty array.
        /// </summary>
        public T[] GetItemsOfType<T>(Predicate<T> match) where T : class
        {
            List<T> list = new List<T>();
            foreach (CRuleDesc desc in this)
            {
                if (desc.GetType() == typeof(T))
                {
                    T castDesc = desc as T;
                    if (castDesc != null)
                    {
                        if (match == null || match(castDesc))
                            list.Add(castDesc);
                    }
                }
            }
            if (list.Count < 1)
                return null;

            T[] arr = new T[list.Count];
            list.CopyTo(arr);
            return arr;
        }
        #endregion
    }

    /// <summary>
    /// A from/to period; while AllDayEvent is on, both ends are kept at midnight.
    /// </summary>
    [Serializable]
    public class CRuleDateRange : IDirtyIndicatorHost
    {
        /// <summary>
        /// Defaults to an all-day range from today at 00:00 to tomorrow at 00:00.
        /// </summary>
        public CRuleDateRange()
        {
            m_dateFrom = DateTime.Today;
            m_dateTo = DateTime.Today + new TimeSpan(1, 0, 0, 0);
            m_bAllDayEvent = true;
        }
        /// <summary>
        /// Explicit dates keep their time of day because AllDayEvent starts off here.
        /// </summary>
        public CRuleDateRange(DateTime dateFrom, DateTime dateTo)
        {
            m_dateFrom = dateFrom;
            m_dateTo = dateTo;
            m_bAllDayEvent = false;
        }

        /// <summary>
        /// Both ends are inclusive, so the default range contains tomorrow at exactly 00:00.
        /// </summary>
        public bool ContainsTimePoint(DateTime dateTime)
        {
            return (dateTime >= m_dateFrom && dateTime <= m_dateTo);
        }

        #region Members
        /// <summary>
        /// Each setter marks dirty before storing, then cuts the time to midnight if AllDayEvent is
        /// on; e.g. 14:30 becomes 00:00 of the same day. Turning AllDayEvent on cuts both ends, and
        /// turning it off does not bring the lost times back.
        /// </summary>
        public DateTime DateFrom { get { return m_dateFrom; } set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_dateFrom = value; AdjustDateToAllDayEventFlag(ref m_dateFrom); }  }
        public DateTime DateTo { get { return m_dateTo; } set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_dateTo = value; AdjustDateToAllDayEventFlag(ref m_dateTo); } }
        public bool AllDayEvent { get { return m_bAllDayEvent; } set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_bAllDayEvent = value; AdjustDateToAllDayEventFlag(ref m_dateFrom); AdjustDateToAllDayEventFlag(ref m_dateTo); } }
        private DateTime m_dateFrom;
        private DateTime m_dateTo;
        private bool m_bAllDayEvent;
        #endregion
        public override string ToString()
        {
            // All-day ranges show dates only; other ranges add the time in 24-hour HH:mm.
            if (m_bAllDayEvent)
            {
                return string.Format("{0} - {1}", m_dateFrom.ToShortDateString(), m_dateTo.ToShortDateString());
            }
            else
            {
                return string.Format("{0} {1} - {2} {3}", m_dateFrom.ToShortDateString(), m_dateFrom.ToString("HH:mm"),
                    m_dateTo.ToShortDateString(), m_dateTo.ToString("HH:mm"));
            }
        }
        private void AdjustDateToAllDayEventFlag(ref DateTime datetime)
        {
            if (m_bAllDayEvent)
                datetime = new DateTime(datetime.Year, datetime.Month, datetime.Day, 0, 0, 0);
        }

        public CRuleDateRange Clone()
        {

            // The copy starts as all-day, so AllDayEvent is copied before the dates; setting the
            // dates first would cut their times to midnight. These setters mark the copy's own
            // fresh indicator dirty, not this one.
            CRuleDateRange range = new CRuleDateRange();
            range.AllDayEvent = this.AllDayEvent;
            range.DateFrom = this.DateFrom;
            range.DateTo = this.DateTo;
            return range;
        }
        #region IDirtyIndicatorHost Members

        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;
            }
        }
        #endregion
        /// <summary>
        /// Not serialized, and BinaryFormatter runs no field initializers for this class, so a
        /// read-back range holds null here until a host assigns one.
        /// </summary>
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();
    }

    /// <summary>
    /// Date ranges plus an Active flag. The list hands its indicator to each range it adds; m_data
    /// and m_bIsActive are the serialized state.
    /// </summary>
    [Serializable]
    public class CRuleDateRangesList : IDirtyIndicatorHost, IEnumerable<CRuleDateRange>
    {
        private List<CRuleDateRange> m_data = new List<CRuleDateRange>();
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

        private bool m_bIsActive;
        public bool Active { get { return m_bIsActive; } set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_bIsActive = value; } }

        public bool ContainsTimePoint(DateTime dateTime)
        {
            // True if any range contains the point; an empty list gives false.
            return m_data.Any(r => r.ContainsTimePoint(dateTime));
        }

        #region virtual methods

        /// <summary>
        /// The range gets the list's indicator, so edits to it flag the same object; a null range
        /// throws here.
        /// </summary>
        public void Add(CRuleDateRange desc)
        {
            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
            desc.DirtyIndicator = m_dirtyIndicator;
            m_data.Add(desc);
        }
        /// <summary>
        /// Marks dirty even when the range was not in the list; a removed range keeps the shared
        /// indicator.
        /// </summary>
        public void Remove(CRuleDateRange desc)
        {
            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
            m_data.Remove(desc);
        }
        #endregion
        /// <summary>
        /// Makes a deep copy through CRuleDateRange.Clone. Fields are set directly, so nothing is
        /// marked dirty, and the copied ranges keep their own indicators until DirtyIndicator is
        /// assigned.
        /// </summary>
        public CRuleDateRangesList Clone()
        {
            CRuleDateRangesList list = new CRuleDateRangesList();
            list.m_data.AddRange(this.Select(r => r.Clone()));
            list.m_bIsActive = m_bIsActive;
            return list;
        }
        public override string ToString()
        {
            // Each range is followed by ";"; e.g. two ranges give "r1;r2;" and an empty list gives
            // an empty string.
            StringBuilder strBuilder = new StringBuilder();
            foreach (CRuleDateRange range in m_data)
            {
                strBuilder.Append(range.ToString());
                strBuilder.Append(";");
            }
            return strBuilder.ToString();
        }

        #region IDirtyIndicatorHost Members

        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;
                m_data.ForEach(x => x.DirtyIndicator = value);
            }
        }
        #endregion

        #region IEnumerable<CRuleDateRange> Members

        public IEnumerator<CRuleDateRange> GetEnumerator()
        {
            return m_data.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_data.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Empties the list without marking dirty, unlike Add and Remove.
        /// </summary>
        public void Clear()
        {
            m_data.Clear();
        }
    }

    /// <summary>
    /// Describes a rule : base class for specific rules
    /// </summary>
    [Serializable]
    public class CRuleDesc : IDirtyIndicatorHost, ICloneable
    {
        public CRuleDesc()
        {
            CommonInit();
        }
        public CRuleDesc(string strName, bool bActive)
        {
            CommonInit();
            m_strName = strName;
            m_bActive = bActive;
        }
        /// <summary>
        /// Both option objects start with their own indicators, so these defaults only mark those
        /// private indicators dirty.
        /// </summary>
        private void CommonInit()
        {
            m_processingOptionsIfApplied.StopProcessingAfterMe = true;
            m_processingOptionsIfSkipped.StopProcessingAfterMe = false;
        }

        /// <summary>
        /// Each setter marks the shared indicator dirty before storing.
        /// </summary>
        public string Name { get { return m_strName; } 
            set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_strName = value; } }
        public bool Active { 
            get { return m_bActive; } 
            set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_bActive = value; } }
        public string Description { get { return m_strDescription; } 
            set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_strDescription = value; } }

        public CRuleProcessingOptions ProcessingOptionsIfApplied { get { return m_processingOptionsIfApplied; } }
        public CRuleProcessingOptions ProcessingOptionsIfSkipped { get { return m_processingOptionsIfSkipped; } }

        /// <summary>
        /// A fresh GUID string for each constructed rule; it forms the rule's folder name and is
        /// what CRuleDescContainer.Find matches. BinaryFormatter does not run this initializer, so
        /// a stored ID comes back unchanged.
        /// </summary>
        public string ID = string.Format("{0}", Guid.NewGuid().ToString());
        private string m_strName = "", m_strDescription = "";
        private bool m_bActive;
        public CRuleConditionsContainer Conditions = new CRuleConditionsContainer(true);
        public CRuleActionsContainer Actions = new CRuleActionsContainer();
        public CRuleConditionsContainer Exceptions = new CRuleConditionsContainer(false);

        /// <summary>
        /// Read only by OnDeserialized, which moves its ranges into Schedule and sets it back to
        /// null.
        /// </summary>
        protected CRuleDateRangesList m_dateRangeList;
        protected CRuleProcessingOptions m_processingOptionsIfApplied = new CRuleProcessingOptions();
        protected CRuleProcessingOptions m_processingOptionsIfSkipped = new CRuleProcessingOptions();

        /// <summary>
        /// Not serialized, so it is null after a read until DirtyIndicator is assigned; Clone
        /// assigns one.
        /// </summary>
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

        #region virtual methods
        /// <summary>
        /// Pushes one indicator to the conditions, actions, exceptions, both option objects and the
        /// schedule, so they all share it.
        /// </summary>
        public virtual CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set
            {
                m_dirtyIndicator = value;
                Conditions.DirtyIndicator = value;
                Actions.DirtyIndicator = value;
                Exceptions.DirtyIndicator = value;
                m_processingOptionsIfApplied.DirtyIndicator = value;
                m_processingOptionsIfSkipped.DirtyIndicator = value;

                if (m_scheduleDesc != null)
                    m_scheduleDesc.DirtyIndicator = value;
            }
        }
        /// <summary>
        /// Copies through a BinaryFormatter round trip in memory, so the copy has this rule's
        /// runtime type and shares no objects with it. OnDeserialized also runs on the copy.
        /// </summary>
        public virtual object Clone()
        {
            CRuleDesc newRule = new CRuleDesc();

            IFormatter formatter = new BinaryFormatter();

            // Create serialization stream
            Stream stream = new MemoryStream();
            using (stream)
            {
                // Serialize the rule to the stream
                formatter.Serialize(stream, this);

                // Seek to the beginning of the stream
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                // Deserialize the copy
                newRule = (CRuleDesc)formatter.Deserialize(stream);
            }

            // Own dirty indicator, handed on to the copied conditions, actions and schedule
            newRule.DirtyIndicator = new CDirtyIndicator();
            newRule.ID = Guid.NewGuid().ToString(); // each rule must have a unique ID
            // New actions will be assigned with the new rule ID - so each action will also get a new ID
            foreach (IRuleActionDesc action in newRule.Actions)
            {
                action.SetNewIDAfterClone(Guid.NewGuid().ToString());
            }
            return newRule;
        }
        /// <summary>
        /// Starts as an inactive schedule with no Desc.
        /// </summary>
        private CScheduleDesc m_scheduleDesc = new CScheduleDesc();

        /// <summary>
        /// Null is accepted. A non-null schedule gets the rule's current indicator, which it
        /// forwards to its Desc.
        /// </summary>
        public CScheduleDesc Schedule { get { return m_scheduleDesc; } set {

            m_scheduleDesc = value;
            if (m_scheduleDesc != null)
                m_scheduleDesc.DirtyIndicator = m_dirtyIndicator;
        } 
        }
        #endregion

        #region Seriliazation methods
        /// <summary>
        /// Runs after BinaryFormatter fills the fields. If the stream held m_dateRangeList, its
        /// ranges go into a new Schedule whose Desc is a CScheduleSimpleFromToDesc, replacing any
        /// read schedule. The Active flag goes to the CScheduleDesc, and the same range objects are
        /// reused, with desc.Add giving them desc's indicator.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void OnDeserialized(StreamingContext context)
        {
            if (m_dateRangeList == null)
                return; // nothing to copy

            m_scheduleDesc = new CScheduleDesc();
            m_scheduleDesc.Active = m_dateRangeList.Active;
            CScheduleSimpleFromToDesc desc = new CScheduleSimpleFromToDesc();

            foreach (CRuleDateRange range in m_dateRangeList)
                desc.Add(range);
            m_scheduleDesc.Desc = desc;

            // remove the m_dateRangeList reference
            m_dateRangeList = null;
        }
        #endregion

    }

    /// <summary>
    /// Snapshot of a rule's ID and Name taken at construction; a null rule throws.
    /// </summary>
    public class CRuleStub
    {
        protected string m_strName;
        protected string m_strID;

        public CRuleStub(CRuleDesc rule)
        {
            m_strID = rule.ID;
            m_strName = rule.Name;
        }

        public string ID { get { return m_strID; }  }
        public string Name { get { return m_strName; } }
    }

    [Serializable]
    public class CRuleProcessingOptions : IDirtyIndicatorHost
    {
        /// <summary>
        /// Copies only the flag. The setter marks the copy's own fresh indicator dirty.
        /// </summary>
        public CRuleProcessingOptions Clone()
        {
            CRuleProcessingOptions desc = new CRuleProcessingOptions();
            desc.StopProcessingAfterMe = this.StopProcessingAfterMe;
            return desc;
        }

        private bool m_bStopProcessingAfterMe;
        public bool StopProcessingAfterMe { get { return m_bStopProcessingAfterMe; } set {
            if (m_dirtyIndicator != null)
                m_dirtyIndicator.IsDirty = true;
        
        m_bStopProcessingAfterMe = value; } }
        #region IDirtyIndicatorHost Members

        public CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;
            }
        }
        #endregion
        /// <summary>
        /// Not serialized, so it is null after a read until a host assigns one.
        /// </summary>
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();
    }
}

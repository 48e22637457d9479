/*
 * Holds the settings of a rule action that inserts a disclaimer or signature: HTML, plain-text and
 * RTF template sets plus an options set, all sharing one dirty indicator that is handed down
 * whenever a template set or the options are replaced. Custom serialization takes one of two
 * routes, chosen by whether the streaming context carries CSerializationAdditionalData. On that
 * route, template bodies are written to and read from files in a per-action directory beside the
 * data file, and only the flags, ID, directory name and options go into the serialization info.
 * Otherwise the whole objects go into the info under version 2.
 */
using System;
using System.IO;
using System.Text;
using Shared = ER.Shared;
using System.Runtime.Serialization;
using ER.Shared.AD;

namespace ER.Shared.Settings.Actions
{
    /// <summary>
    /// Because the class implements ISerializable, the runtime calls GetObjectData and the
    /// (SerializationInfo, StreamingContext) constructor, and the field initializers below still
    /// run on that constructor path.
    /// </summary>
    [Serializable]
    public class CRuleActionInsertDisclaimer : IRuleActionDesc, ISerializable
    {
        /// <summary>
        /// The template sets and the options get the same dirty indicator, either through their
        /// property setters or through the DirtyIndicator setter.
        /// </summary>
        private CDisclaimerTemplatesHtml m_htmlTemplates;
        private CDisclaimerTemplatesPureText m_textTemplates;
        private CDisclaimerTemplatesRTF m_rtfTemplates;
        private CDisclaimerOptionsSet m_options;
        /// <summary>
        /// Every instance starts with a new GUID string; deserialization overwrites it with the
        /// stored ID, and SetNewIDAfterClone replaces it after a clone.
        /// </summary>
        private string m_strID = Guid.NewGuid().ToString();
        /// <summary>
        /// Name of the template directory under the data file's folder, always of the form
        /// Disclaimer-&lt;ID&gt; as built here or in SetNewIDAfterClone, unless a stream restores
        /// another.
        /// </summary>
        protected string m_strDataDirName = string.Empty;
        /// <summary>
        /// Stays empty until SerializeToDisk or DeserializeFromDisk computes it, or a version 2
        /// binary stream restores it.
        /// </summary>
        protected string m_strDataDirPath = string.Empty;

        /// <summary>
        /// Not written to the stream, but the initializer runs again in the deserialization
        /// constructor, so a loaded action has its own fresh indicator until a host assigns a
        /// shared one.
        /// </summary>
        [NonSerialized]
        protected Shared.Common.CDirtyIndicator m_dirtyIndicator = new Shared.Common.CDirtyIndicator();

        public CRuleActionInsertDisclaimer()
        {
            m_htmlTemplates = new CDisclaimerTemplatesHtml();
            m_textTemplates = new CDisclaimerTemplatesPureText();
            m_rtfTemplates  = new CDisclaimerTemplatesRTF();
            m_options = new CDisclaimerOptionsSet();
            // Only the left and right HTML parts are hidden here; top and bottom keep whatever
            // visibility the template classes give them.
            m_htmlTemplates.Left.Visible = false;
            m_htmlTemplates.Right.Visible = false;

            // Built from the ID, so each action gets its own data directory, for example
            // "Disclaimer-" followed by the GUID. SetNewIDAfterClone rebuilds it with the new ID.
            m_strDataDirName = string.Format("Disclaimer-{0}", this.ID);
        }
      
        /// <summary>
        /// Read-only; only the serialization methods in this class assign the backing field.
        /// </summary>
        public string DataDirPath
        {
            get
            {
                return m_strDataDirPath;
            }
        }
      
        /// <summary>
        /// The setter marks dirty before storing, then hands the shared indicator to the new set so
        /// that its edits report to the same object; a null value throws NullReferenceException
        /// after the field has already been replaced.
        /// </summary>
        public CDisclaimerTemplatesHtml HtmlTemplates
        {
            set
            {
                if (m_dirtyIndicator!=null)
                    m_dirtyIndicator.IsDirty = true;

                m_htmlTemplates = value;
                m_htmlTemplates.DirtyIndicator = m_dirtyIndicator;
            }
            get
            {
                return m_htmlTemplates;
            }
        }
      
        /// <summary>
        /// Same pattern as HtmlTemplates: mark dirty, store, then share the indicator.
        /// </summary>
        public CDisclaimerTemplatesPureText TextTemplates
        {
            set
            {
                if (m_dirtyIndicator!=null)
                    m_dirtyIndicator.IsDirty = true;

                m_textTemplates = value;
                m_textTemplates.DirtyIndicator = m_dirtyIndicator;
            }
            get
            {
                return m_textTemplates;
            }
        }

        /// <summary>
        /// Same pattern as HtmlTemplates for the RTF set.
        /// </summary>
        public CDisclaimerTemplatesRTF RtfTemplates
        {
            set
            {
                if (m_dirtyIndicator!=null)
                    m_dirtyIndicator.IsDirty = true;

                m_rtfTemplates = value;
                m_rtfTemplates.DirtyIndicator = m_dirtyIndicator;
            }
            get
            {
                return m_rtfTemplates;
            }
        }
      
        /// <summary>
        /// Same pattern again; the binary deserialization path also goes through this setter.
        /// </summary>
        public CDisclaimerOptionsSet Options
        {
            set
            {
                if (m_dirtyIndicator!=null)
                    m_dirtyIndicator.IsDirty = true;

                m_options = value;
                m_options.DirtyIndicator = m_dirtyIndicator;
            }
            get
            {
                return m_options;
            }
        }

        #region IRuleActionDesc Members

        /// <summary>
        /// Fixed label, the same for every instance.
        /// </summary>
        public string DisplayName
        {
            get { return "Insert disclaimer/signature"; }
        }

        #endregion

        #region IDirtyIndicatorHost Members

        /// <summary>
        /// The setter does not mark dirty itself. It only rewires the indicator so that the options
        /// and all three template sets report to the object passed in, which may be null; in that
        /// case the children receive null too.
        /// </summary>
        public virtual Shared.Common.CDirtyIndicator DirtyIndicator
        {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;

                Options.DirtyIndicator = value;
                m_htmlTemplates.DirtyIndicator = value;
                m_textTemplates.DirtyIndicator = value;
                m_rtfTemplates.DirtyIndicator  = value;
            }
        }

        #endregion

        #region IRuleActionDesc Members
        /// <summary>
        /// Builds a new three-part description on every read: leading text, a "defined" link that
        /// refers back to this action, and closing text.
        /// </summary>
        public CDescription Description
        {
            get
            {
                CDescription l_descr = new CDescription();
                l_descr.Add(new CDescriptionPartText("Insert"));
                l_descr.Add(new CDescriptionPartLink("defined", this));
                l_descr.Add(new CDescriptionPartText("disclaimer/signature"));
                return l_descr;
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Fresh, empty template sets and options are created first, because the disk route fills
        /// the existing Top, Bottom, Left and Right parts instead of reading whole sets from the
        /// info, while the binary route replaces them.
        /// </summary>
        public CRuleActionInsertDisclaimer(SerializationInfo info, StreamingContext context)
        {
            m_htmlTemplates = new CDisclaimerTemplatesHtml();
            m_textTemplates = new CDisclaimerTemplatesPureText();
            m_rtfTemplates  = new CDisclaimerTemplatesRTF();
            m_options = new CDisclaimerOptionsSet();

            // The route must match the one GetObjectData took, since the two routes write
            // different keys; reading with the other route fails on the first missing key.
            CSerializationAdditionalData l_additionalData = context.Context as CSerializationAdditionalData;
            if (l_additionalData != null)
            {
                DeserializeFromDisk(info, l_additionalData);
                return;
            }

            DeserializeFromBinaryData(info);
        }

        /// <summary>
        /// The version is read but only compared against 2; an older stream keeps whatever file
        /// paths the deserialized HTML set carries and leaves DataDirPath empty.
        /// </summary>
        private void DeserializeFromBinaryData(SerializationInfo info)
        {
            long l_lVersion = info.GetInt32("version");

            m_strID = info.GetString("ID");
            m_strDataDirName = info.GetString("DataDirName");
            // Going through the Options property marks the fresh indicator dirty and shares it,
            // while the three template sets below are assigned straight to fields and do not get
            // the indicator until DirtyIndicator is set.
            Options = info.GetValue("Options", typeof(CDisclaimerOptionsSet)) as CDisclaimerOptionsSet;
            m_htmlTemplates = info.GetValue("HtmlTemplates", typeof(CDisclaimerTemplatesHtml)) as CDisclaimerTemplatesHtml;
            m_textTemplates = info.GetValue("TextTemplates", typeof(CDisclaimerTemplatesPureText)) as CDisclaimerTemplatesPureText;
            m_rtfTemplates = info.GetValue("RTFTemplates", typeof(CDisclaimerTemplatesRTF)) as CDisclaimerTemplatesRTF;

            // Version 2 streams also carry the data directory path and the four HTML template file
            // paths, written separately by SerializeToBinaryData.
            if (l_lVersion >= 2)
            {
                m_strDataDirPath = SafeDeserializeString(info, "DataDirPath");
                m_htmlTemplates.Top.TemplateFilePath = SafeDeserializeString(info, "HtmlTemplatePathTop");
                m_htmlTemplates.Bottom.TemplateFilePath = SafeDeserializeString(info, "HtmlTemplatePathBottom");
                m_htmlTemplates.Left.TemplateFilePath = SafeDeserializeString(info, "HtmlTemplatePathLeft");
                m_htmlTemplates.Right.TemplateFilePath = SafeDeserializeString(info, "HtmlTemplatePathRight");
            }
        }

        /// <summary>
        /// Returns an empty string instead of throwing when the key is missing or cannot be read as
        /// a string, so such streams still load.
        /// </summary>
        private string SafeDeserializeString(SerializationInfo info, string strVariableName)
        {
            try
            {
                return info.GetString(strVariableName);
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// The version is read only to consume it. Every template file named below must exist,
        /// because a missing one makes StreamReader throw and stops deserialization of this action.
        /// </summary>
        private void DeserializeFromDisk(SerializationInfo info, CSerializationAdditionalData serializationData)
        {
            info.GetInt32("version");

            m_strID = info.GetString("ID");
            m_strDataDirName = info.GetString("DataDirName");
            Options = info.GetValue("Options", typeof(CDisclaimerOptionsSet)) as CDisclaimerOptionsSet;

            // For example, DataFilePath "C:\cfg\rules.dat" with DataDirName "Disclaimer-<ID>"
            // gives the directory "C:\cfg\Disclaimer-<ID>", the same one SerializeToDisk writes
            // to.
            m_strDataDirPath = Path.GetDirectoryName(serializationData.DataFilePath);
            m_strDataDirPath = Path.Combine(m_strDataDirPath, m_strDataDirName);

            // html templates
            m_htmlTemplates.Top.Visible = info.GetBoolean("HtmlTemplateTopVisible");
            // HTML parts also remember the file they were read from; the RTF and text parts below
            // only get their text.
            string l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_top.html");
            using (StreamReader l_reader = new StreamReader(l_strHtmlPath))
            {
                m_htmlTemplates.Top.TemplateText = l_reader.ReadToEnd();
                m_htmlTemplates.Top.TemplateFilePath = l_strHtmlPath;
            }

            m_htmlTemplates.Bottom.Visible = info.GetBoolean("HtmlTemplateBottomVisible");
            l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_bottom.html");
            using (StreamReader l_reader = new StreamReader(l_strHtmlPath))
            {
                m_htmlTemplates.Bottom.TemplateText = l_reader.ReadToEnd();
                m_htmlTemplates.Bottom.TemplateFilePath = l_strHtmlPath;
            }

            m_htmlTemplates.Left.Visible = info.GetBoolean("HtmlTemplateLeftVisible");
            l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_left.html");
            using (StreamReader l_reader = new StreamReader(l_strHtmlPath))
            {
                m_htmlTemplates.Left.TemplateText = l_reader.ReadToEnd();
                m_htmlTemplates.Left.TemplateFilePath = l_strHtmlPath;
            }

            m_htmlTemplates.Right.Visible = info.GetBoolean("HtmlTemplateRightVisible");
            l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_right.html");
            using (StreamReader l_reader = new StreamReader(l_strHtmlPath))
            {
                m_htmlTemplates.Right.TemplateText = l_reader.ReadToEnd();
                m_htmlTemplates.Right.TemplateFilePath = l_strHtmlPath;
            }

            // rtf templates
            m_rtfTemplates.Top.Visible = info.GetBoolean("RTFTemplateTopVisible");
            // Only top and bottom exist for RTF; their visibility flags come from the info, their
            // bodies from the files.
            string l_strRtfPath = Path.Combine(m_strDataDirPath, "template_top.rtf");
            using (StreamReader l_reader = new StreamReader(l_strRtfPath))
            {
                m_rtfTemplates.Top.TemplateText = l_reader.ReadToEnd();
            }

            m_rtfTemplates.Bottom.Visible = info.GetBoolean("RTFTemplateBottomVisible");
            l_strRtfPath = Path.Combine(m_strDataDirPath, "template_bottom.rtf");
            using (StreamReader l_reader = new StreamReader(l_strRtfPath))
            {
                m_rtfTemplates.Bottom.TemplateText = l_reader.ReadToEnd();
            }

            // plain text templates
            m_textTemplates.Top.Visible = info.GetBoolean("TXTTemplateTopVisible");
            // The .txt file holds the markup text and the .dat file below holds the parser-ready
            // text; both are needed for each of top and bottom.
            string l_strTextPath = Path.Combine(m_strDataDirPath, "template_top.txt");
            using (StreamReader l_reader = new StreamReader(l_strTextPath))
            {
                m_textTemplates.Top.MarkupTemplateText = l_reader.ReadToEnd();
            }

            m_textTemplates.Bottom.Visible = info.GetBoolean("TXTTemplateBottomVisible");
            l_strTextPath = Path.Combine(m_strDataDirPath, "template_bottom.txt");
            using (StreamReader l_reader = new StreamReader(l_strTextPath))
            {
                m_textTemplates.Bottom.MarkupTemplateText = l_reader.ReadToEnd();
            }

            l_strTextPath = Path.Combine(m_strDataDirPath, "template_top.dat");
            using (StreamReader l_reader = new StreamReader(l_strTextPath))
            {
                m_textTemplates.Top.ParserReadyTemplateText = l_reader.ReadToEnd();
            }

            l_strTextPath = Path.Combine(m_strDataDirPath, "template_bottom.dat");
            using (StreamReader l_reader = new StreamReader(l_strTextPath))
            {
                m_textTemplates.Bottom.ParserReadyTemplateText = l_reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Uses the same context test as the deserialization constructor, so writing and reading
        /// stay on the same route.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            CSerializationAdditionalData l_additionalData = context.Context as CSerializationAdditionalData;
            if (l_additionalData != null)
            {
                SerializeToDisk(info, l_additionalData);
                return;
            }

            SerializeToBinaryData(info);
        }

        /// <summary>
        /// Writes version 2. The HTML file paths are stored a second time as plain strings, and the
        /// version 2 reader applies them after the template objects are restored.
        /// </summary>
        private void SerializeToBinaryData(SerializationInfo info)
        {
            info.AddValue("version", 2);
            info.AddValue("ID", m_strID);
            info.AddValue("DataDirName", m_strDataDirName);
            info.AddValue("DataDirPath", m_strDataDirPath);
            info.AddValue("Options", Options);
            info.AddValue("HtmlTemplates", m_htmlTemplates);
            info.AddValue("TextTemplates", m_textTemplates);
            info.AddValue("RTFTemplates", m_rtfTemplates);
            info.AddValue("HtmlTemplatePathTop", m_htmlTemplates.Top.TemplateFilePath);
            info.AddValue("HtmlTemplatePathBottom", m_htmlTemplates.Bottom.TemplateFilePath);
            info.AddValue("HtmlTemplatePathLeft", m_htmlTemplates.Left.TemplateFilePath);
            info.AddValue("HtmlTemplatePathRight", m_htmlTemplates.Right.TemplateFilePath);
        }

        /// <summary>
        /// Besides filling the info, this has side effects: it recomputes DataDirPath, creates
        /// directories, runs the image harvester, overwrites the template files and repoints the
        /// HTML parts at those files.
        /// </summary>
        private void SerializeToDisk(SerializationInfo info, CSerializationAdditionalData serializationData)
        {
            info.AddValue("version", 2);
            info.AddValue("ID", m_strID);
            info.AddValue("DataDirName", m_strDataDirName);
            info.AddValue("Options", Options);

            m_strDataDirPath = Path.GetDirectoryName(serializationData.DataFilePath);
            m_strDataDirPath = Path.Combine(m_strDataDirPath, m_strDataDirName);

            // CreateDirectory also creates every missing parent folder, so this one call also
            // creates the data directory that the template files below are written into.
            string l_strImagesDir = Path.Combine(m_strDataDirPath, CDisclaimerTemplateHtmlImagesHarvester.ImagesFolderName);
            if (!Directory.Exists(l_strImagesDir))
            {
                try
                {
                    Directory.CreateDirectory(l_strImagesDir);
                }
                catch (Exception ex)
                {
                    // The message names the data directory, while the call that failed was for the
                    // images folder inside it.
                    throw new Exception(string.Format("Failed to create directory '{0}'", m_strDataDirPath), ex);
                }
            }

            // The harvester gets the images folder and all four HTML parts, and Proceed runs
            // before any HTML text is written out.
            CDisclaimerTemplateHtmlImagesHarvester l_harvester = new CDisclaimerTemplateHtmlImagesHarvester(l_strImagesDir);
            l_harvester.AddTemplate(m_htmlTemplates.Bottom);
            l_harvester.AddTemplate(m_htmlTemplates.Top);
            l_harvester.AddTemplate(m_htmlTemplates.Left);
            l_harvester.AddTemplate(m_htmlTemplates.Right);
            l_harvester.Proceed();

            // html templates
            info.AddValue("HtmlTemplateTopVisible", m_htmlTemplates.Top.Visible);
            string l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_top.html");
            // StreamWriter replaces an existing file with the same name, so each save overwrites
            // the previous template body.
            using (StreamWriter l_writer = new StreamWriter(l_strHtmlPath))
            {
                l_writer.Write(m_htmlTemplates.Top.TemplateText);
            }
            // From here on the part points to the file just written, the same path
            // DeserializeFromDisk assigns when loading.
            m_htmlTemplates.Top.TemplateFilePath = l_strHtmlPath;

            info.AddValue("HtmlTemplateBottomVisible", m_htmlTemplates.Bottom.Visible);
            l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_bottom.html");
            using (StreamWriter l_writer = new StreamWriter(l_strHtmlPath))
            {
                l_writer.Write(m_htmlTemplates.Bottom.TemplateText);
            }
            m_htmlTemplates.Bottom.TemplateFilePath = l_strHtmlPath;

            info.AddValue("HtmlTemplateLeftVisible", m_htmlTemplates.Left.Visible);
            l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_left.html");
            using (StreamWriter l_writer = new StreamWriter(l_strHtmlPath))
            {
                l_writer.Write(m_htmlTemplates.Left.TemplateText);
            }
            m_htmlTemplates.Left.TemplateFilePath = l_strHtmlPath;

            info.AddValue("HtmlTemplateRightVisible", m_htmlTemplates.Right.Visible);
            l_strHtmlPath = Path.Combine(m_strDataDirPath, "template_right.html");
            using (StreamWriter l_writer = new StreamWriter(l_strHtmlPath))
            {
                l_writer.Write(m_htmlTemplates.Right.TemplateText);
            }
            m_htmlTemplates.Right.TemplateFilePath = l_strHtmlPath;

            // rtf templates
            info.AddValue("RTFTemplateTopVisible", m_rtfTemplates.Top.Visible);
            string l_strRtfPath = Path.Combine(m_strDataDirPath, "template_top.rtf");
            using (StreamWriter l_writer = new StreamWriter(l_strRtfPath))
            {
                l_writer.Write(m_rtfTemplates.Top.TemplateText);
            }

            info.AddValue("RTFTemplateBottomVisible", m_rtfTemplates.Bottom.Visible);
            l_strRtfPath = Path.Combine(m_strDataDirPath, "template_bottom.rtf");
            using (StreamWriter l_writer = new StreamWriter(l_strRtfPath))
            {
                l_writer.Write(m_rtfTemplates.Bottom.TemplateText);
            }

            // plain text templates
            info.AddValue("TXTTemplateTopVisible", m_textTemplates.Top.Visible);
            string l_strTextPath = Path.Combine(m_strDataDirPath, "template_top.txt");
            using (StreamWriter l_writer = new StreamWriter(l_strTextPath))
            {
                l_writer.Write(m_textTemplates.Top.MarkupTemplateText);
            }

            info.AddValue("TXTTemplateBottomVisible", m_textTemplates.Bottom.Visible);
            l_strTextPath = Path.Combine(m_strDataDirPath, "template_bottom.txt");
            using (StreamWriter l_writer = new StreamWriter(l_strTextPath))
            {
                l_writer.Write(m_textTemplates.Bottom.MarkupTemplateText);
            }

            l_strTextPath = Path.Combine(m_strDataDirPath, "template_top.dat");
            using (StreamWriter l_writer = new StreamWriter(l_strTextPath))
            {
                l_writer.Write(m_textTemplates.Top.ParserReadyTemplateText);
            }

            l_strTextPath = Path.Combine(m_strDataDirPath, "template_bottom.dat");
            using (StreamWriter l_writer = new StreamWriter(l_strTextPath))
            {
                l_writer.Write(m_textTemplates.Bottom.ParserReadyTemplateText);
            }
        }

        #endregion

        #region IRuleActionDesc Members

        public string ID
        {
            get
            {
                return m_strID;
            }
        }

        /// <summary>
        /// Renames the data directory together with the ID so a clone writes to its own folder
        /// instead of the source's; DataDirPath keeps its old value until the next disk
        /// serialization.
        /// </summary>
        public void SetNewIDAfterClone(string newID)
        {
            m_strID = newID;
            m_strDataDirName = string.Format("Disclaimer-{0}", newID);
        }

        #endregion
    }
}

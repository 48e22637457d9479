/*
 * Settings object for the rule action that forces a mail format. It stores a target format, which
 * defaults to HTML, and an optional HTML font. Both setters flag the dirty indicator after storing
 * the new value. The ID is a fresh GUID per instance and can be replaced after cloning.
 * Description renders a sentence whose wording depends on the target format, with the format word
 * as a link back to this action.
 */
using System;
using System.Runtime.Serialization;
using ER.Shared.Common;

using ER.Shared.Settings.Properties;

namespace ER.Shared.Settings.Actions
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class ActionForceEmailFormat : IRuleActionDesc
    {
        /// <summary>
        /// Stays null until set; no default font is created.
        /// </summary>
        private Font m_targetHtmlFont;
        private string m_strID = Guid.NewGuid().ToString();

        public ActionForceEmailFormat()
        {
        }

        private ER.Shared.Common.EnumMailFormat m_targetFormat = ER.Shared.Common.EnumMailFormat.HTML;

        [DataMember]
        public ER.Shared.Common.EnumMailFormat TargetFormat
        {
            get { return m_targetFormat; }
            set
            {
                m_targetFormat = value;
                // Marks the action as changed only when an indicator is attached; setting
                // DirtyIndicator to null turns tracking off.
                if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
            }
        }

        [DataMember]
        public Font TargetHtmlFont
        {
            get { return m_targetHtmlFont; }
            set
            {
                m_targetHtmlFont = value;
                if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
            }
        }
        
        public string DisplayName
        {
            get { return Resources.IDS_ACTION_NAME_FORCE_EMAIL_FORMAT; }
        }

        [DataMember]
        public string ID
        {
            get
            {
                return m_strID;
            }
            set
            {
                m_strID = value;
            }
        }

        public CDescription Description
        {
            get
            {
                CDescription description = new CDescription();
                // Only PlainText and HTML add parts, so any other format value returns an empty
                // description. For example, PlainText yields "Convert HTML e-mails to ", then the
                // link "pure text", then " format.".
                switch (m_targetFormat)
                {
                    case EnumMailFormat.PlainText:
                    {
                        description.Add(new CDescriptionPartText("Convert HTML e-mails to "));
                        description.Add(new CDescriptionPartLink("pure text", this));
                        description.Add(new CDescriptionPartText(" format."));
                        break;
                    }

                    case EnumMailFormat.HTML:
                    {
                        description.Add(new CDescriptionPartText("Convert Plain text e-mails to "));
                        description.Add(new CDescriptionPartLink("HTML", this));
                        description.Add(new CDescriptionPartText(" format."));
                        break;
                    }
                }
                return description;
            }
        }

        /// <summary>
        /// Replaces the ID directly, like the ID setter, without flagging the dirty indicator.
        /// </summary>
        public void SetNewIDAfterClone(string newID)
        {
            m_strID = newID;
        }

        [NonSerialized]
        protected ER.Shared.Common.CDirtyIndicator m_dirtyIndicator = new ER.Shared.Common.CDirtyIndicator();
        public ER.Shared.Common.CDirtyIndicator DirtyIndicator {
            get
            {
                return m_dirtyIndicator;
            }
            set
            {
                m_dirtyIndicator = value;
            }
        }
    }
}

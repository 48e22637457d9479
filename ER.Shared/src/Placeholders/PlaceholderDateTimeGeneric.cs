/*
 * Describes a date/time placeholder whose display name, raw custom bytes and optional
 * format-support callback all come from the caller. The format defaults to MM/dd/yyyy. When a
 * callback is present, it alone decides ExistInFormat. Without one, ExistInFormat falls back to
 * HTML, plain text and RTF. The callback is not a data member, so only the name-independent fields
 * Format and CustomData are marked for serialization.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderDateTimeGeneric : PlaceholderBase
    {
        /// <summary>
        /// There is no parameterless constructor; each instance must be given a display name and
        /// custom data.
        /// </summary>
        public PlaceholderDateTimeGeneric(string strDisplayName, byte[] customData)
        {
            m_format = "MM/dd/yyyy";
            m_strDisplayName = strDisplayName;
            m_customData = customData;
        }
        public PlaceholderDateTimeGeneric(string strDisplayName, byte[] customData, Func<EnumMailFormat, bool> callbackSupportsMailFormat)
        {
            m_format = "MM/dd/yyyy";
            m_strDisplayName = strDisplayName;
            m_customData = customData;
            m_callbackSupportsMailFormat = callbackSupportsMailFormat;
        }

        [DataMember]
        public string Format
        {
            get
            {
                return m_format;
            }
            set
            {
                m_format = value;
            }
        }

        [DataMember]
        public byte[] CustomData
        {
            get
            {
                return m_customData;
            }
            set
            {
                m_customData = value;
            }
        }

        /// <summary>
        /// Not marked as a data member, so it is not carried through serialization; without it,
        /// ExistInFormat uses the fixed three-format switch.
        /// </summary>
        public Func<EnumMailFormat, bool> CallbackSupportsMailFormat
        {
            get
            {
                return m_callbackSupportsMailFormat;
            }
            set
            {
                m_callbackSupportsMailFormat = value;
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // ToArray builds a new byte array, so the clone does not share the buffer, though
            // CustomData must not be null for this call. The callback delegate is passed along as
            // the same reference.
            return new PlaceholderDateTimeGeneric(this.DisplayName, this.CustomData.ToArray(), CallbackSupportsMailFormat) { Format = this.Format, ID = ID };
        }

        public override string DisplayName
        {
            get { return m_strDisplayName; }
        }

        public override bool ExistInFormat(EnumMailFormat format)
        {
            // A callback that returns false for HTML makes the placeholder unavailable in HTML
            // even though the switch below would allow it.
            if (m_callbackSupportsMailFormat != null)
                return m_callbackSupportsMailFormat(format);

            switch (format)
            {
                case EnumMailFormat.HTML:
                case EnumMailFormat.PlainText:
                case EnumMailFormat.RTF:
                    return true;
                default:
                    return false;
            }
        }

        private byte[] m_customData;
        /// <summary>
        /// Protected, as is m_format, so subclasses can change the name and format directly.
        /// </summary>
        protected string m_strDisplayName;
        private Func<EnumMailFormat, bool> m_callbackSupportsMailFormat;
        protected string m_format = string.Empty;

        [Browsable(false)]
        public override bool IsComplex
        {
            get { return false; }
        }
    }
}

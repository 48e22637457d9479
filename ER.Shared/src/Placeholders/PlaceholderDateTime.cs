/*
 * Describes the current date/time placeholder, which has a format string and a time zone. The zone
 * is kept as a serialized string, so the contract stores text rather than a TimeZoneInfo object.
 * The property converts between the string and TimeZoneInfo on each access. The placeholder is
 * limited to HTML, plain text and RTF, and it is complex.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderDateTime : PlaceholderBase
    {
        public PlaceholderDateTime()
            : base()
        {
            // Both fields also have initializers; the constructor overwrites them, so a new
            // instance starts with the shared helper format and the machine's local zone.
            m_format = CDateTimeHelpers.DateTimeZoneWithUTCFormat;
            m_strTimeZoneInfo = TimeZoneInfo.Local.ToSerializedString();
        }

        public enum Props
        {
            Format,
            TimeZoneInfo
        };

        [DataMember]
        public string Format
        {
            set
            {
                m_format = value;
            }
            get
            {
                return m_format;
            }
        }

        /// <summary>
        /// The getter parses the stored string on every read. If parsing throws, the getter returns
        /// the local zone instead, so a bad or missing stored string never surfaces as an
        /// exception. The setter calls a method on value, so value must not be null.
        /// </summary>
        public TimeZoneInfo TimeZoneInfo
        {
            get
            {
                try
                {
                    return TimeZoneInfo.FromSerializedString(m_strTimeZoneInfo);
                }
                catch
                {
                    return TimeZoneInfo.Local;
                }
            }
            set
            {
                m_strTimeZoneInfo = value.ToSerializedString();
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // The zone passes through the property: it is parsed from the string and serialized
            // back, so the clone ends up with an equivalent string.
            return new PlaceholderDateTime() { Format = this.Format, TimeZoneInfo = TimeZoneInfo, ID = ID };
        }

        public override string DisplayName
        {
            get
            {
                return "Current date/time";
            }
        }

        public override bool ExistInFormat(EnumMailFormat format)
        {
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

        [Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return true;
            }
        }

        private string m_format = string.Empty;

        /// <summary>
        /// Named to match the public property so that the serialized member is called TimeZoneInfo
        /// even though the field is a string.
        /// </summary>
        [DataMember(Name = "TimeZoneInfo")]
        private string m_strTimeZoneInfo = TimeZoneInfo.Local.ToSerializedString();
    }
}

/*
 * Describes the message-date placeholder with a format string and a time zone. The zone is stored
 * as a serialized string under the data member name TimeZoneInfo, so the contract carries text
 * rather than a TimeZoneInfo object. The public property parses that string on each read and
 * writes it on each set. The placeholder is limited to HTML, plain text and RTF and is complex.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderMessageTime : PlaceholderBase
    {
        public PlaceholderMessageTime()
            : base()
        {
            // These two assignments replace the empty-string and local-zone initializers, so a new
            // instance starts with the shared helper format and the machine's local zone.
            Format = CDateTimeHelpers.DateTimeZoneWithUTCFormat;
            _strTimeZoneInfo = TimeZoneInfo.Local.ToSerializedString();
        }

        public enum Props
        {
            Format,
            TimeZoneInfo
        };

        [DataMember]
        public string Format
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// The getter parses the stored string on every read and falls back to the local zone when
        /// parsing throws. The setter calls a method on value, so value must not be null.
        /// </summary>
        public TimeZoneInfo TimeZoneInfo
        {
            get
            {
                try
                {
                    return TimeZoneInfo.FromSerializedString(_strTimeZoneInfo);
                }
                catch
                {
                    return TimeZoneInfo.Local;
                }
            }
            set
            {
                _strTimeZoneInfo = value.ToSerializedString();
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // The zone is round-tripped through the property, so the clone stores a freshly
            // serialized string for an equivalent zone.
            return new PlaceholderMessageTime() { Format = Format, TimeZoneInfo = this.TimeZoneInfo, ID = ID };
        }

        public override string DisplayName
        {
            get
            {
                return "Message date";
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

        [DataMember(Name = "TimeZoneInfo")]
        private string _strTimeZoneInfo = TimeZoneInfo.Local.ToSerializedString();
    }
}

/*
 * Describes a date placeholder that holds a display format, a TimeSpan offset and a time zone. The
 * zone is stored as a serialized string, so DataContract serialization writes plain text under the
 * member name TimeZoneInfo. The public TimeZoneInfo property converts between that string and a
 * TimeZoneInfo object on every access. Clone reads and writes through that property, so the copy
 * receives a freshly re-serialized zone string.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;

#endregion

namespace ER.Shared.Placeholders
{
    [Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
    public class PlaceholderDateTimeWithOffset : PlaceholderBase
    {
        /// <summary>
        /// The field initializer and the constructor both store the local zone. DataContract
        /// deserialization runs neither of them, so a payload without this member leaves the field
        /// null, and the getter then falls back to the local zone.
        /// </summary>
        [DataMember(Name = "TimeZoneInfo")] private string m_strTimeZoneInfo = TimeZoneInfo.Local.ToSerializedString();

        public PlaceholderDateTimeWithOffset()
        {
            this.Format = CDateTimeHelpers.DateTimeZoneWithUTCFormat;
            this.m_strTimeZoneInfo = TimeZoneInfo.Local.ToSerializedString();
            this.Offset = TimeSpan.Zero;
        }

        [DataMember]
        public string Format { get; set; }

        [DataMember]
        public TimeSpan Offset { get; set; }

        public TimeZoneInfo TimeZoneInfo
        {
            get
            {
                try
                {
                    // FromSerializedString throws on null or malformed text, and the catch turns
                    // any such failure into TimeZoneInfo.Local.
                    return TimeZoneInfo.FromSerializedString(this.m_strTimeZoneInfo);
                }
                catch
                {
                    return TimeZoneInfo.Local;
                }
            }

            // The setter needs a non-null zone, because it calls ToSerializedString on the value.
            set { this.m_strTimeZoneInfo = value.ToSerializedString(); }
        }

        public override IPlaceholderDesc Clone()
        {
            // Going through the property round-trips the string, so a stored string that does not
            // parse becomes the local zone's serialized form in the copy.
            return new PlaceholderDateTimeWithOffset
                {
                    Format         = this.Format,
                    TimeZoneInfo   = this.TimeZoneInfo,
                    ID             = this.ID,
                    Offset         = this.Offset
                };
        }

        #region Public properties

        #region interface IPlaceholderDesc
        /// <summary>
        /// The name that appears in the drop-down menu.
        /// </summary>
        public override string DisplayName
        {
            get { return "Future date / due date"; }
        }
        #endregion

        #endregion
        #region Public methods

        #region interface IPlaceholderDesc

        /// <summary>
        /// Test whether the placeholder asked about in ready for use in format.
        /// </summary>
        /// <param name="format">The format to test.</param>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            // Every EnumMailFormat value is accepted, including PlainText.
            return true;
        }

        [Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                return true;
            }
        }
        #endregion
        #endregion
    }
}

/*
 * Describes the unsubscribe link placeholder. It holds a BlacklistDesc, link text, a redirect URL
 * and custom page text. All four are DataMembers, and the placeholder is accepted in plain text,
 * HTML and RTF. It reports itself as complex. Clone copies the three strings and ID, and
 * duplicates the blacklist through its own Clone only when one is set.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ER.Shared.Common;
using ER.Shared.Common.Blacklists;

#endregion

namespace ER.Shared.Placeholders
{
	/// <summary>
	/// Placeholder descriptor class for Unsubscribe link.
	/// </summary>
	[Serializable]
    [DataContract(Namespace = @"http://www.calnelia.com")]
	public class PlaceholderUnsubscribeLink : PlaceholderBase
	{
		#region Public properties

		#region interface IPlaceholderDesc
		/// <summary>
		/// The name that appears in the drop-down menu.
		/// </summary>
		public override string DisplayName
		{
			get { return "Unsubscribe link"; }
		}
		#endregion

        /// <summary>
        /// May be null. Clone checks for that before calling Clone on it.
        /// </summary>
        [DataMember]
        public BlacklistDesc Blacklist
        {
            get; set;
        }

        [DataMember]
        public string CustomPageText
        {
            get;
            set;
        }

        [DataMember]
        public string LinkText
        {
            get;
            set;
        }

        [DataMember]
        public string RedirectUrl
        {
            get;
            set;
        }

		#endregion
		#region Public methods

		#region interface IPlaceholderDesc
		/// <summary>
		/// Test whether the placeholder asked about in ready for use in format.
		/// </summary>
		/// <param name="format">The format to test.</param>
		public override bool ExistInFormat(EnumMailFormat format)
		{
			// PlainText, HTML and RTF return true, and every other value returns false.
			switch (format)
			{
				case EnumMailFormat.PlainText :
				case EnumMailFormat.HTML:
				case EnumMailFormat.RTF:

					return true;

				default :
					return false;
			}
		}

        [Browsable(false)]
        public override bool IsComplex
        {
            get
            {
                // Reported as complex.
                return true;
            }
        }

        public override IPlaceholderDesc Clone()
        {
            // Strings are immutable, so sharing the same string instances between original and
            // copy is harmless.
            var clone = new PlaceholderUnsubscribeLink { LinkText = this.LinkText,
                                                         RedirectUrl = this.RedirectUrl,
                                                         CustomPageText   = this.CustomPageText,
                                                         ID = this.ID };

            // When Blacklist is null, the copy's auto-property keeps its default of null, so no
            // branch is needed to clear it.
            if (this.Blacklist != null)
                clone.Blacklist = this.Blacklist.Clone();

            return clone;
        }
		#endregion
		#endregion
	}
}

/*
 * Describes one keyword to search for: its text, whether to trim it, where to search, and an ID
 * fixed at creation. Setters store the value and then mark the dirty indicator when one is
 * attached; the constructors write the fields directly and mark nothing.
 */
using System;

namespace ER.Shared.Settings.Phrases
{
	#region CKeywordDesc class

	[Serializable]
	public class CKeywordDesc
	{
		#region Constructors

		public CKeywordDesc()
		{
		}

		public CKeywordDesc(string strKeyword)
		{
			m_strKeyword = strKeyword;
		}

		public CKeywordDesc(string strKeyword, bool bTrim)
		{
			m_strKeyword = strKeyword;
			m_bTrim = bTrim;
		}

		#endregion Constructors

		#region Public properties

		public string ID
		{
			get { return this.m_strID; }
		}

		public string Keyword
		{
			get { return this.m_strKeyword; }
			set { this.m_strKeyword = value; if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; }
		}

		public bool Trim
		{
			get { return this.m_bTrim; }
			set { this.m_bTrim = value; if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; }
		}

		public EnumTextSearchLocation SearchLocation
		{
			get { return m_searchLocation; }
			set { this.m_searchLocation = value; if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; }
		}
		#endregion

		#region Private members
		/// <summary>
		/// Defaults to the enum's zero value, which matches no location in the container's bitwise
		/// tests.
		/// </summary>
		private EnumTextSearchLocation	m_searchLocation;

		private string m_strKeyword = "";
		private bool m_bTrim = true;
		/// <summary>
		/// Each new instance gets a fresh GUID string, and ID has no setter.
		/// </summary>
		private string m_strID = Guid.NewGuid().ToString();

		#endregion

		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected Common.CDirtyIndicator m_dirtyIndicator = new ER.Shared.Common.CDirtyIndicator();

		public Common.CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set { m_dirtyIndicator = value; }
		}

		#endregion
	}

	#endregion
}

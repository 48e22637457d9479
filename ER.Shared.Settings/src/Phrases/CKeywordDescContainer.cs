/*
 * Keeps a list of keywords that share one dirty indicator: Add hands the container's indicator to
 * each new keyword, and assigning DirtyIndicator pushes it to every keyword already held. The
 * queries test each keyword's SearchLocation as bit flags.
 */
using System;
using System.Collections.Generic;

using ER.Shared.Common;

namespace ER.Shared.Settings.Phrases 
{
	[Serializable]
	public class CKeywordDescContainer : List<CKeywordDesc>,
		IDirtyIndicatorHost
	{
		#region Constructors

		public CKeywordDescContainer() 
			: base() 
		{
		}

		/// <summary>
		/// Matches on any overlapping bit: with a mask of subject and body, a keyword set for body
		/// only is included.
		/// </summary>
		public IEnumerable<string> GetAllKeywordsIds(EnumTextSearchLocation enumKeywordType)
		{
			List<string>	listKeywordIDs = new List<string>();

			foreach (CKeywordDesc keywordDesc in this)
			{
				if ((keywordDesc.SearchLocation & enumKeywordType) != 0)
					listKeywordIDs.Add(keywordDesc.ID);
			}

			return listKeywordIDs;
		}

		#endregion

		#region Overrided methods

		/// <summary>
		/// These hide the List methods rather than override them, so calls through a
		/// List&lt;CKeywordDesc&gt; reference, AddRange or Insert skip the indicator sharing and
		/// dirty marking.
		/// </summary>
		public void Add(CKeywordDesc desc)
		{
			desc.DirtyIndicator = m_dirtyIndicator;
			base.Add(desc);

			if (m_dirtyIndicator != null)
				m_dirtyIndicator.IsDirty = true;
		}

		/// <summary>
		/// Marks dirty even when the item was not in the list.
		/// </summary>
		public void Remove(CKeywordDesc desc)
		{
			base.Remove(desc);

			if (m_dirtyIndicator != null)
				m_dirtyIndicator.IsDirty = true;
		}

		#endregion

		public bool HasSubjectKeywords()
		{
			foreach (CKeywordDesc desc in this)
			{
				if ((desc.SearchLocation & EnumTextSearchLocation.locationSubject) != 0)
					return true;
			}

			return false;
		}

		public bool HasBodyKeywords()
		{
			foreach (CKeywordDesc desc in this)
			{
				if ((desc.SearchLocation & EnumTextSearchLocation.locationBody) != 0)
					return true;
			}

			return false;
		}


		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected Common.CDirtyIndicator m_dirtyIndicator = new ER.Shared.Common.CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set 
			{ 
				m_dirtyIndicator = value; 

				foreach (CKeywordDesc desc in this)
				{
					desc.DirtyIndicator = value;
				}
			}
		}

		#endregion
	}
}

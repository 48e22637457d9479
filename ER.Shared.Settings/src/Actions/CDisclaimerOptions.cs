/*
 * Holds the per-side placement options for inserting a disclaimer. Each side records whether to
 * skip insertion when a disclaimer already exists and whether to remove an existing one, and the
 * bottom side also chooses where the text goes. Every option setter marks the dirty indicator
 * before storing the value, even when the value is unchanged. The set owns one options object per
 * side, and assigning its DirtyIndicator hands the same indicator to all four, so a change on any
 * side flags the whole set.
 */
using System;
using System.Xml.Serialization;

using ER.Shared.Common;

namespace ER.Shared.Settings.Actions
{
	#region CDisclaimerOptionsCommon class

	[Serializable]
	public class CDisclaimerOptionsCommon : IDirtyIndicatorHost
	{
		#region Public properties

		public bool DoNotInsertIfAlreadyExists
		{
			get	{ return m_bDoNotInsertIfAlreadyExists; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				m_bDoNotInsertIfAlreadyExists = value;
			}
		}

		public bool RemoveExistingDisclaimer
		{
			get { return m_removeExistingDisclaimer; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				m_removeExistingDisclaimer = value; 
			}
		}

		#region IDirtyIndicatorHost Members

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set { m_dirtyIndicator = value; }
		}

		#endregion

		#endregion

		#region Private memebrs

		private bool m_removeExistingDisclaimer;

		private bool m_bDoNotInsertIfAlreadyExists = true;
		/// <summary>
		/// Not serialized, so it may be null on a deserialized object until DirtyIndicator is
		/// assigned; the setters skip marking while it is null.
		/// </summary>
		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		#endregion
	}

	#endregion

	#region CDisclaimerOptionsBottom class

	[Serializable]
	public class CDisclaimerOptionsBottom : 
		CDisclaimerOptionsCommon
	{
		[Serializable]
		public enum EnumInsertOption 
		{ insertAfterResponse, insertAtVeryEnd };

		public EnumInsertOption InsertOptions
		{
			get { return m_insertOptions; }
			set 
			{
				if (m_dirtyIndicator != null)
					m_dirtyIndicator.IsDirty = true;

				m_insertOptions = value;
			}
		}

		#region Private members

		private EnumInsertOption m_insertOptions = EnumInsertOption.insertAfterResponse;

		#endregion
	}

	#endregion

	#region CDisclaimerOptionsSet

	[Serializable]
	public class CDisclaimerOptionsSet : IDirtyIndicatorHost
	{
		#region Public members

		public CDisclaimerOptionsBottom		Bottom
		{ get { return this.m_optionsBottom; } }

		public CDisclaimerOptionsCommon		Top
		{ get { return this.m_optionsTop; } }

		public CDisclaimerOptionsCommon		Left
		{ get { return this.m_optionsLeft; } }

		public CDisclaimerOptionsCommon		Right
		{ get { return this.m_optionsRight; } }

		#endregion

		#region Private members

		/// <summary>
		/// The four side objects are created once and exposed read-only, so callers change options
		/// in place rather than replacing a side.
		/// </summary>
		private CDisclaimerOptionsBottom		m_optionsBottom = new CDisclaimerOptionsBottom();
		private CDisclaimerOptionsCommon		m_optionsTop = new CDisclaimerOptionsCommon();
		private CDisclaimerOptionsCommon		m_optionsLeft = new CDisclaimerOptionsCommon();
		private CDisclaimerOptionsCommon		m_optionsRight = new CDisclaimerOptionsCommon();

		#endregion

		#region IDirtyIndicatorHost Members

		[NonSerialized]
		protected CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

		public CDirtyIndicator DirtyIndicator
		{
			get { return m_dirtyIndicator; }
			set 
			{ 
				m_dirtyIndicator = value;
				m_optionsBottom.DirtyIndicator = value;
				m_optionsTop.DirtyIndicator = value;
				m_optionsLeft.DirtyIndicator = value;
				m_optionsRight.DirtyIndicator = value;
			}
		}

		/// <summary>
		/// Unlike the side options, changing this flag does not mark the indicator dirty.
		/// </summary>
		private bool m_isMultiDisclaimer;

		public bool IsMultiDisclaimer
		{
			get { return m_isMultiDisclaimer; }
			set { this.m_isMultiDisclaimer = value; }
		}

		#endregion
	}

	#endregion
}

/*
 * Describes a rotating text placeholder with the same folder, mask, mode and subfolder settings as
 * the image variant, plus a Formatting value. Clone copies all five, and the placeholder is
 * available in plain text, HTML and RTF mail.
 */
using System;
using System.Xml;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderRotatingText : IPlaceholderDesc
	{
		public enum Props { FolderPath, WorkingMode, FileMask, SearchInSubfolders };

		[Serializable]
		public enum EnumWorkingMode { modeRandom, modeSequential };

		private EnumWorkingMode m_workingMode;

		private string m_strFolderPath = "";
		/// <summary>
		/// Only .txt files match by default; the second constructor replaces this mask.
		/// </summary>
		private string m_strFileMask = "*.txt";
		private bool m_bSearchInSubfolders;

		public CPlaceholderRotatingText():base()
		{
			//- nothing here
		}
		/// <summary>
		/// Field initializers run first, so strFileMask overwrites "*.txt"; passing null leaves
		/// FileMask null.
		/// </summary>
		public CPlaceholderRotatingText(string strFileMask)
			: base()
		{
			m_strFileMask = strFileMask;
		}

		public string DisplayName
		{
			get { return "Rotating text"; }
		}

		public string FolderPath
		{
			get { return m_strFolderPath; }
			set { m_strFolderPath = value; }
		}

		public EnumWorkingMode WorkingMode
		{
			get { return m_workingMode; }
			set { m_workingMode = value; }
		}


		public string FileMask
		{
			get { return m_strFileMask; }
			set { m_strFileMask = value; }
		}

		public bool SearchInSubfolders
		{
			get { return m_bSearchInSubfolders; }
			set { m_bSearchInSubfolders = value; }
		}

		public IPlaceholderDesc Clone()
		{
			// Built through the parameterless constructor before FileMask is copied, so a mask
			// given to the other constructor survives cloning.
			CPlaceholderRotatingText rotatingText = new CPlaceholderRotatingText();
			rotatingText.FolderPath = m_strFolderPath;
			rotatingText.FileMask = m_strFileMask;
			rotatingText.WorkingMode = m_workingMode;
			rotatingText.SearchInSubfolders = m_bSearchInSubfolders;
			rotatingText.Formatting = Formatting;
			return rotatingText;
		}

		public bool ExistInFormat(EnumMailFormat format)
		{
			switch (format)
			{
				case EnumMailFormat.PlainText: return true;
				case EnumMailFormat.HTML: return true;
				case EnumMailFormat.RTF: return true;
				default: return false;
			}
		}

		public EnumTextualPlaceholderFormatting Formatting
		{
			get;
			set;
		}
	}
}

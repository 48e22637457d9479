/*
 * Describes a rotating image placeholder configured by a folder, a file mask, a random or
 * sequential working mode and a subfolder flag, all of which Clone copies. It exists in HTML and
 * RTF mail but not in plain text.
 */
using System;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
	[Serializable]
	public class CPlaceholderRotatingImage : IPlaceholderDesc
	{
		public enum Props { FolderPath, WorkingMode, FileMask, SearchInSubfolders };

		[Serializable]
		public enum EnumWorkingMode { modeRandom, modeSequential };
		
		/// <summary>
		/// Starts as modeRandom, the enum's zero value; m_bSearchInSubfolders likewise starts as
		/// false.
		/// </summary>
		private EnumWorkingMode m_workingMode;

		private string m_strFolderPath = "";
		/// <summary>
		/// Default mask lists eight image extensions separated by semicolons.
		/// </summary>
		private string m_strFileMask = "*.jpg; *.jpeg; *.jpe; *.jfif; *.gif; *.png; *.bmp; *.dib";
		private bool m_bSearchInSubfolders;

		public string DisplayName
		{
			get { return "Rotating image"; }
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
			CPlaceholderRotatingImage rotatingImage = new CPlaceholderRotatingImage();
			rotatingImage.FolderPath = m_strFolderPath;
			rotatingImage.FileMask = m_strFileMask;
			rotatingImage.WorkingMode = m_workingMode;
			rotatingImage.SearchInSubfolders = m_bSearchInSubfolders;
			return rotatingImage;
		}


		/// <summary>
		/// PlainText is not listed, so it falls to the default and returns false.
		/// </summary>
		public bool ExistInFormat(EnumMailFormat format)
		{
			switch (format)
			{
				case EnumMailFormat.HTML: return true;
				case EnumMailFormat.RTF: return true;
				default: return false;
			}
		}
	}
}

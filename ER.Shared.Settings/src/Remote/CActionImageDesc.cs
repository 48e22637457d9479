/*
 * Carries one image file's name and its raw bytes as a serializable pair.
 */
using System;

namespace ER.Shared.Settings.Remote
{
	[Serializable]
	public class CActionImageDesc
	{
		public CActionImageDesc(string strFileName, byte[] imageBytes)
		{
			FileName = strFileName;
			ImageBytes = imageBytes;
		}

		public byte[] ImageBytes { get; set; }

		public string FileName { get; set; }
	}
}

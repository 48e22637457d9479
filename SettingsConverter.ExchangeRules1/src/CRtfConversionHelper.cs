/*
 * Builds RTF from plain text by letting a WinForms RichTextBox encode it, then inserts an info
 * group carrying a txInfo version entry just after the first line that contains the font table.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace SettingsConverter.ExchangeRules1
{
	static class CRtfConversionHelper
	{
		
		// converts pure text string to rtf string
		public static string RtfFromPureText(string strPureText)
		{
			using (var rtb = new RichTextBox())
			{
				rtb.Text = strPureText;
				return AddTxControlInfo(rtb.Rtf);
			}
		}

		private static string AddTxControlInfo(string strText)
		{
			if (string.IsNullOrEmpty(strText))
				return strText;

			// Splitting on CR and LF with empty entries removed also drops blank lines, and
			// AppendLine rejoins the remaining lines with the platform newline.
			string[] strLines = strText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

			StringBuilder updatedText = new StringBuilder();
			bool bIsUpdated = false;
			foreach (var strLine in strLines)
			{
				updatedText.AppendLine(strLine);

				if (bIsUpdated == false)
				{
					if (strLine.Contains(@"\fonttbl"))
					{
						updatedText.AppendLine(@"{\info");
						updatedText.AppendLine(@"{\*\txInfo{\txVer 26.0.730.500}}}");
						bIsUpdated = true;
					}
				}

			}

			return updatedText.ToString();
		}
	}
}

/*
 * Converts placeholder descriptions to and from stored forms. A blob is the Base64 text of the
 * placeholder's BinaryFormatter bytes. Markup is a ServerTextControl document holding one text
 * field whose Name is that blob and whose text is the display name in braces. Each public markup
 * method hands its _TXControlPart counterpart and argument to
 * CTXTextControlCaller.ExecuteSingleAction and casts the returned object.
 * PlaceholderParserReadyFromMarkup rewrites every field as a {category/blob} token and returns
 * RTF.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using C2Common;
using Common = ER.Shared.Common;

namespace ER.Shared.Placeholders.Utils
{
	public class CPlaceholderHelper
	{
		private const string TXProductKey = "TX-PRODUCT-KEY-PLACEHOLDER";

		/// <summary>
		/// A null placeholder yields an empty string, which PlaceholderFromBlob maps back to null.
		/// </summary>
		public static string PlaceholderToBlob(Common.IPlaceholderDesc placeholder)
		{
			if (placeholder == null)
				return string.Empty;

			MemoryStream memStream = new MemoryStream();
			BinaryFormatter serializer = new BinaryFormatter();

			serializer.Serialize(memStream, placeholder);

			return System.Convert.ToBase64String(memStream.ToArray());
		}

		public static Common.IPlaceholderDesc PlaceholderFromBlob(string blob)
		{
			if (string.IsNullOrEmpty(blob))
				return null;
			// Invalid Base64 throws FormatException here, and a payload that deserializes to
			// another type comes back as null through the as cast.
			MemoryStream memStream = new MemoryStream(System.Convert.FromBase64String(blob));
			BinaryFormatter serializer = new BinaryFormatter();

			// The binder is set before Deserialize so that it takes part in resolving the stored
			// type names.
			serializer.Binder = new CPlaceholderSerializationLegacyBinder();
			return serializer.Deserialize(memStream) as Common.IPlaceholderDesc;
		}

		public static string PlaceholderToMarkup(Common.IPlaceholderDesc placeholder)
		{
			return (string)Common.CTXTextControlCaller.ExecuteSingleAction(PlaceholderToMarkup_TXControlPart, placeholder);
		}

		private static string PlaceholderToMarkup_TXControlPart(object placeholder)
		{
			string strResult = string.Empty;
			
			using (TXTextControl.ServerTextControl oTemp = new TXTextControl.ServerTextControl(TXProductKey))
			{
				oTemp.Create();

				// With a null placeholder, an empty document with no field is saved.
				if(placeholder != null)
				{
					TXTextControl.TextField field = new TXTextControl.TextField();
					field.Editable = false;
					field.DoubledInputPosition= true;
					field.ShowActivated = true;
					field.ID = 0;
					// Visible text is the display name in braces, for example "{Counter}"; the
					// parser-ready step compares this text with "{RT}" and "{/RT}".
					field.Text = "{"+((Common.IPlaceholderDesc)placeholder).DisplayName+"}";
					// The field name carries the whole serialized placeholder, which
					// PlaceholderFromMarkup_TXControlPart deserializes.
					field.Name = CPlaceholderHelper.PlaceholderToBlob((Common.IPlaceholderDesc)placeholder);

					oTemp.InputPosition = new TXTextControl.InputPosition(0);
					oTemp.TextFields.Add(field);
				}

				TXTextControl.SaveSettings s = new TXTextControl.SaveSettings();
				s.ImageSaveMode = TXTextControl.ImageSaveMode.SaveAsData;
				oTemp.Save(out strResult, TXTextControl.StringStreamType.InternalUnicodeFormat, s);
			}
			return strResult;
		}

		public static Common.IPlaceholderDesc PlaceholderFromMarkup(string markup)
		{
			Common.IPlaceholderDesc result = null;

			// Empty markup returns null without starting a text control.
			if (string.IsNullOrEmpty(markup))
				return result;

			return (Common.IPlaceholderDesc)Common.CTXTextControlCaller.ExecuteSingleAction(PlaceholderFromMarkup_TXControlPart, markup);
		}

		private static Common.IPlaceholderDesc PlaceholderFromMarkup_TXControlPart(object markup)
		{
			Common.IPlaceholderDesc result;

			using (TXTextControl.ServerTextControl oTemp = new TXTextControl.ServerTextControl(TXProductKey))
			{
				oTemp.Create();
				oTemp.Load((string)markup, TXTextControl.StringStreamType.InternalUnicodeFormat);

				// Field 0 matches the ID that PlaceholderToMarkup_TXControlPart gives its single
				// field.
				TXTextControl.TextField field = oTemp.TextFields.GetItem(0);
				result = CPlaceholderHelper.PlaceholderFromBlob(field.Name);
			}
			return result;
		}

		public static string PlaceholderParserReadyFromMarkup(string markup)
		{
			if (string.IsNullOrEmpty(markup))
				return string.Empty;

			return (string)Common.CTXTextControlCaller.ExecuteSingleAction(PlaceholderParserReadyFromMarkup_TXControlPart, markup);
		}

		public static string PlaceholderParserReadyFromMarkup_TXControlPart(object markup)
		{
			string strMarkup= (string)markup;
			using (TXTextControl.ServerTextControl oTemp = new TXTextControl.ServerTextControl(TXProductKey))
			{
				oTemp.Create();
				oTemp.Load(strMarkup, TXTextControl.StringStreamType.InternalUnicodeFormat);

				foreach (TXTextControl.TextField field in oTemp.TextFields)
				{
					// PlaceholderToMarkup_TXControlPart creates fields as non-editable, so this is
					// switched back before the selection over the field is replaced.
					field.Editable = true;

					oTemp.Selection.Start = field.Start - 1;
					oTemp.Selection.Length = field.Length;

					string strCatName = "C2Field";
					// The match is case-insensitive, so "{rt}" also maps to C2RTOpen; any other
					// text stays C2Field.
					if (String.Compare(field.Text, "{/RT}", true) == 0)
					{
						strCatName = "C2RTClose";
					}
					else if (string.Compare(field.Text, "{RT}", true) == 0)
					{
						strCatName = "C2RTOpen";
					}

					string strName = field.Name;
					// For example, a field whose name is blob B and whose text is {Counter}
					// becomes {C2Field/B}.
					string strText = "{" + strCatName + "/" + strName + "}";
					oTemp.Selection.Text = strText;
				}

				string strRes = "";
				// Unlike the internal format used by the other methods, this result is saved as
				// RTF.
				oTemp.Save(out strRes, TXTextControl.StringStreamType.RichTextFormat);

				return strRes;
			}
		}
	}
}

/*
 * Turns bracketed field names in a template, such as [City], into placeholder tags. Each known
 * name found in the text is registered as a sender-property placeholder in the given collection,
 * and every occurrence of it is replaced by that placeholder's tag. The constructor builds the
 * fixed list of recognised names once. Proceed can then be called on any number of templates, each
 * with its own collection.
 */
using System;
using System.Collections.Generic;
using System.Xml.Xsl;
using ER.Shared.Placeholders;

namespace SettingsConverter.ExchangeRules1
{
	class CPlaceholdersConverter
	{
		/// <summary>
		/// Names are kept with their brackets because the brackets are what Proceed searches for;
		/// it strips them only when naming the placeholder.
		/// </summary>
		List<string> m_placeholders;

		public CPlaceholdersConverter()
		{
			m_placeholders = new List<string>();

			m_placeholders.Add("[First name]");
			m_placeholders.Add("[Last name]");
			m_placeholders.Add("[Initials]");
			m_placeholders.Add("[Display name]");
			m_placeholders.Add("[Description]");
			m_placeholders.Add("[Office]");
			m_placeholders.Add("[Phone]");
			m_placeholders.Add("[E-mail]");
			m_placeholders.Add("[Web page]");
			// Address
			m_placeholders.Add("[Street]");
			m_placeholders.Add("[P.O. Box]"); 
			m_placeholders.Add("[City]");
			m_placeholders.Add("[State]");
			m_placeholders.Add("[Postal code]");
			m_placeholders.Add("[Country]");
			// /Address
			
			// Telephones
			m_placeholders.Add("[Home phone]");
			m_placeholders.Add("[Pager]");
			m_placeholders.Add("[Mobile]");
			m_placeholders.Add("[Fax]");
			m_placeholders.Add("[IP phone]");
			// /Telephones

			m_placeholders.Add("[Notes]");

			// Organization
			m_placeholders.Add("[Title]");
			m_placeholders.Add("[Department]");
			m_placeholders.Add("[Company]");
			// /Organization

			// Exchange Attributes
			m_placeholders.Add("[ExchAttr1]");
			m_placeholders.Add("[ExchAttr2]");
			m_placeholders.Add("[ExchAttr3]");
			m_placeholders.Add("[ExchAttr4]");
			m_placeholders.Add("[ExchAttr5]");
			m_placeholders.Add("[ExchAttr6]");
			m_placeholders.Add("[ExchAttr7]");
			m_placeholders.Add("[ExchAttr8]");
			m_placeholders.Add("[ExchAttr9]");
			m_placeholders.Add("[ExchAttr10]");
			m_placeholders.Add("[ExchAttr11]");
			m_placeholders.Add("[ExchAttr12]");
			m_placeholders.Add("[ExchAttr13]");
			m_placeholders.Add("[ExchAttr14]");
			m_placeholders.Add("[ExchAttr15]");
			// /Exchange Attributes
		}

		public string Proceed(string strContent, PlaceholdersCollection placeholdersCollection)
		{
			string strConverted = strContent;
			// Presence is checked in the original text while replacements accumulate in
			// strConverted; a name that does not appear adds nothing to the collection.
			foreach (var strPlaceholder in m_placeholders)
			{
				if (strContent.IndexOf(strPlaceholder) != -1)
				{
					// Trim removes only leading and trailing brackets, so "[Postal code]" becomes
					// a placeholder named "Postal code".
					var placeholderSender = new PlaceholderSenderProperty(strPlaceholder.Trim(new char[] { '[', ']' }));
					(new PlaceholdersCollectionEx(placeholdersCollection)).Add(placeholderSender);
					strConverted = strConverted.Replace(strPlaceholder, placeholderSender.Tag);
				}
			}

			return strConverted;
		}
	}
}

/*
 * Orders content filters by phrase, then by search type, then by the remove-phrase flag. It
 * returns 0 only when all three are equal and ignores every other field.
 */
using System;
using System.Collections.Generic;
using ER.Shared.Settings.Conditions.UserFilters;

namespace ExchangeRulesLib
{
	public class ContentFilterComparer : IComparer<ContentFilter> 
	{
		public int Compare(ContentFilter x, ContentFilter y)
		{
			if (x.Phrase != y.Phrase)
			{
				return x.Phrase.CompareTo(y.Phrase);
			}

			if (x.SearchType != y.SearchType)
			{
				return x.SearchType.CompareTo(y.SearchType);
			}
			if (x.RemovePhrase != y.RemovePhrase)
			{
				return x.RemovePhrase.CompareTo(y.RemovePhrase);
			}

			return 0;
		}
	}
}

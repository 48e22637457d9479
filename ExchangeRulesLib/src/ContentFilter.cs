/*
 * Stores one filter entry (a phrase, a ContentFilterSearchType value and a removal flag, all
 * settable through properties) and can produce an independent copy of itself.
 */
using System;

namespace ExchangeRulesLib
{
    [Serializable]
    public class ContentFilter
    {
        public string Phrase
        {
            get => m_strPhrase;
            set => m_strPhrase = value;
        }

        public ContentFilterSearchType SearchType
        {
            get => m_enumSearchType;
            set => m_enumSearchType = value;
        }

        public bool RemovePhrase
        {
            get => m_bRemovePhrase;
            set => m_bRemovePhrase = value;
        }

        private string m_strPhrase;
        private ContentFilterSearchType m_enumSearchType;
        private bool m_bRemovePhrase;
        /// <summary>
        /// The constructor assigns through the properties and checks no argument, so a null phrase
        /// is accepted here.
        /// </summary>
        public ContentFilter( string strPhrase, ContentFilterSearchType searchType, bool bRemovePhrase ) 
        {
            Phrase = strPhrase;
            SearchType = searchType;
            RemovePhrase = bRemovePhrase;
        }

        public ContentFilter Clone()
        {
            // string.Copy throws ArgumentNullException when Phrase is null, so cloning needs a
            // phrase set.
            return new ContentFilter(string.Copy(Phrase), SearchType, RemovePhrase);
        }
    }
}

/*
 * A list of ContentFilter entries with an Enabled flag; Clone builds a deep copy by cloning each
 * entry in order and carrying over the flag.
 */
using System;
using System.Collections.Generic;

namespace ExchangeRulesLib
{
    [Serializable]
    public class ContentFilterCollection:List<ContentFilter>
    {

        // Implementation
        private bool m_bEnabled;

        public bool Enabled
        {
            get => m_bEnabled;
            set => m_bEnabled = value;
        }



        public ContentFilterCollection()
        {
        }

        public ContentFilterCollection Clone()
        {
            ContentFilterCollection cClone = new ContentFilterCollection();
            foreach (ContentFilter f in this)
                cClone.Add(f.Clone());
            // Enabled is not part of the list items, so it must be copied explicitly, or the clone
            // keeps the default false.
            cClone.Enabled = Enabled;

            return cClone;
        }
    }
}

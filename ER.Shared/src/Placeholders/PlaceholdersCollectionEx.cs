using System.Linq;
using ER.Shared.Common;

namespace ER.Shared.Placeholders
{
    /// <summary>
    /// Adds placeholders to a collection so that each keeps a tag of its own: one whose tag is
    /// already there gets the next ID ("{City}", then "{City 1}").
    /// </summary>
    public class PlaceholdersCollectionEx
    {
        private readonly PlaceholdersCollection m_collection;

        public PlaceholdersCollectionEx(PlaceholdersCollection collection)
        {
            m_collection = collection;
        }

        public void Add(IPlaceholderDesc placeholder)
        {
            PlaceholderBase added = placeholder as PlaceholderBase;
            while (added != null && m_collection.OfType<PlaceholderBase>().Any(p => p.Tag == added.Tag))
            {
                added.ID++;
            }
            m_collection.Add(placeholder);
        }
    }
}

/*
 * Describes a placeholder identified by a string PlaceholderId, which also serves as its display
 * name. It is accepted in every mail format and is not complex. Both Tag and DisplayName are
 * therefore built from that string.
 */
using System;
using System.Runtime.Serialization;

namespace EVVEREL.PlaceholdersConditional
{
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderConditionalReference : ER.Shared.Placeholders.PlaceholderBase
    {
        [DataMember]
        public string PlaceholderId { get; set; } = string.Empty;

        public PlaceholderConditionalReference()
        {
        }

        public PlaceholderConditionalReference(string strPlaceholderId)
        {
            // Null is rejected here, but the parameterless constructor leaves the empty-string
            // default and the setter accepts any value.
            PlaceholderId = strPlaceholderId ?? throw new ArgumentNullException(nameof(strPlaceholderId));
        }

        public override string DisplayName
        {
            get { return PlaceholderId; }
        }

        public override bool IsComplex
        {
            get { return false; }
        }
        /// <summary>
        /// Rebuilds the reference from PlaceholderId alone, so the numeric ID of the clone keeps
        /// its default.
        /// </summary>
        public override ER.Shared.Common.IPlaceholderDesc Clone()
        {
            return new PlaceholderConditionalReference(PlaceholderId);
        }

        public override bool ExistInFormat(ER.Shared.Common.EnumMailFormat format)
        {
            return true;
        }
    }
}

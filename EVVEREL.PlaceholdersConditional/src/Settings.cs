/*
 * Defines the serialized settings for conditional placeholders. A ConditionalValue pairs a filter
 * collection with an output string. A PlaceholderConditional holds a name, a list of such values
 * and a default value. It is limited to HTML, plain text and RTF and is complex. Two further
 * classes describe content blocks: each block bundles conditions, text, images and placeholders. A
 * properties object groups a list of these blocks with one separate default block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ER.Shared.Settings.Filters;
using ER.Shared.Placeholders;
using System.ComponentModel;
using ER.Shared.Common;
using ER.Shared.Settings.Disclaimers;

namespace EVVEREL.PlaceholdersConditional
{
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class ConditionalValue
    {
        [DataMember]
        public FilterCollection Conditions { get; set; }
        [DataMember]
        public string Value { get; set; }

        public ConditionalValue() { }
        public ConditionalValue(FilterCollection conditions, string strValue)
        {
            this.Conditions = conditions;
            this.Value = strValue;
        }

        /// <summary>
        /// Builds a new FilterCollection from the existing Filters and keeps the same Value string;
        /// Conditions must not be null, since its Filters property is read.
        /// </summary>
        internal ConditionalValue Clone()
        {
            return new ConditionalValue(new FilterCollection(Conditions.Filters), this.Value);
        }
    }

    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderConditional : PlaceholderBase
    {
        [DataMember]
        public string DefaultValue { get; set; }
        [DataMember]
        public string PlaceholderName { get; set; }

        [DataMember]
        public ICollection<ConditionalValue> ConditionalValues { get; set; } = new List<ConditionalValue>();

        public PlaceholderConditional()
        {
        }

        public PlaceholderConditional(string strPlaceholderName, IEnumerable<ConditionalValue> conditionalValues, string strDefaultValue)
        {
            // The incoming sequence is copied into a new list, so later changes to the caller's
            // sequence do not reach this object. A null sequence or a null name throws, while a
            // null default value is allowed.
            ConditionalValues = new List<ConditionalValue>(conditionalValues ?? throw new ArgumentNullException(nameof(conditionalValues)));
            PlaceholderName = strPlaceholderName ?? throw new ArgumentNullException(nameof(strPlaceholderName)); ;
            DefaultValue = strDefaultValue;
        }

        /// <summary>
        /// Returns PlaceholderName, so the Tag of this placeholder is built from that name.
        /// </summary>
        public override string DisplayName
        {
            get { return PlaceholderName; }
        }

        public override bool IsComplex
        {
            get { return true; }
        }
        /// <summary>
        /// Each ConditionalValue is cloned on its own before the new instance is built. DisplayName
        /// is passed as the name, so a null PlaceholderName makes this throw ArgumentNullException.
        /// The ID is copied after construction.
        /// </summary>
        public override IPlaceholderDesc Clone()
        {
            List<ConditionalValue> conditionalValues = new List<ConditionalValue>();
            foreach (ConditionalValue conditionalValue in ConditionalValues)
            {
                conditionalValues.Add(conditionalValue.Clone());
            }
            return new PlaceholderConditional(this.DisplayName, conditionalValues, DefaultValue) { ID = ID };
        }

        public override bool ExistInFormat(EnumMailFormat format)
        {
            switch (format)
            {
                case EnumMailFormat.HTML:
                case EnumMailFormat.PlainText:
                case EnumMailFormat.RTF:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// The members are virtual so that subclasses can override them, and each starts with an empty
    /// value rather than null when the object is built with new.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderConditionalContent
    {
        [DataMember]
        virtual public FilterCollection Conditions { get; set; } = new FilterCollection();

        [DataMember]
        virtual public string Text { get; set; } = string.Empty;

        [DataMember]
        virtual public CompositionImages Images { get; set; } = new CompositionImages();

        [DataMember]
        virtual public PlaceholdersCollection Placeholders { get; set; } = new PlaceholdersCollection();
    }

    /// <summary>
    /// Holds an ordered list of condition-specific content blocks together with a separate
    /// DefaultConditionContent block, with every member initialized to an empty value.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class PlaceholderConditionalProperties
    {
        [DataMember]
        public string PlaceholderId { get; set; } = string.Empty;

        [DataMember]
        public string DisplayName { get; set; } = string.Empty;

        [DataMember]
        public List<PlaceholderConditionalContent> ConditionalContents { get; set; } = new List<PlaceholderConditionalContent>();

        [DataMember]
        public PlaceholderConditionalContent DefaultConditionContent { get; set; } = new PlaceholderConditionalContent();
    }
}

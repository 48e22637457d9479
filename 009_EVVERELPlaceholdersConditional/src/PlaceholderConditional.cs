using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ER.Shared.Settings.Filters;

using ER.Shared.Placeholders;
using C2Common;
using ER.Shared.Settings;
using ER.Shared.Common;

namespace EVVEREL.PlaceholdersConditional
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    [Serializable]
    public class ConditionalValue
    {
        #region Constructor
        public ConditionalValue() { }

        public ConditionalValue(FilterCollection conditions, string strValue)
        {
            Conditions = conditions;
            Value = strValue;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Conditions under which the value is to be applied.
        /// </summary>
        [DataMember]
        public FilterCollection Conditions { get; set; }

        /// <summary>
        /// The string the placeholder is to be replaced with.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        #endregion

        #region Public Methods

        internal ConditionalValue Clone()
        {
            // Copies the filter collection so the clone can be altered without touching the
            // original's conditions; Value is a string and is shared. Conditions must not be null
            // here.
            FilterCollection cloneConditions = new FilterCollection(Conditions.Filters);

            return new ConditionalValue(cloneConditions, Value);
        }

        #endregion Public Methods

    }

    [DataContract(Namespace = "http://www.calnelia.com")]
    [Serializable]
    public class PlaceholderConditional : PlaceholderBase
    {
        #region Constructors
        /// <summary>
        /// Starts with an empty list so ConditionalValues is never null after default construction.
        /// </summary>
        public PlaceholderConditional() { ConditionalValues = new List<ConditionalValue>(); }

        public PlaceholderConditional(string strPlaceholderName, IEnumerable<ConditionalValue> conditionalValues, string strDefaultValue)
        {
            Ensure.ParamNotNull(strPlaceholderName, "strPlaceholderName");
            Ensure.ParamNotNull(conditionalValues, "conditionalValues");

            // Copies the given sequence into a new list, so later changes to the caller's
            // collection do not reach this placeholder.
            ConditionalValues = new List<ConditionalValue>(conditionalValues);
            PlaceholderName = strPlaceholderName;
            // DefaultValue is not checked and may be null.
            DefaultValue = strDefaultValue;
        }
        #endregion Constructor

        #region Properties

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public ICollection<ConditionalValue> ConditionalValues { get; set; }

        [DataMember]
        public string PlaceholderName { get; set; }


        #endregion

         #region Public Methods

        public override string DisplayName
        {

            get
            {
                return PlaceholderName;
            }

        }

        public override IPlaceholderDesc Clone()
        {
            List<ConditionalValue> cloneConditionalValues = new List<ConditionalValue>();
            // Each value is cloned on its own so the copy shares no ConditionalValue or
            // FilterCollection with this placeholder.
            foreach (ConditionalValue val in ConditionalValues)
            {
                cloneConditionalValues.Add(val.Clone());
            }

            // DisplayName returns PlaceholderName, so the name carries over; ID is set afterwards
            // because the constructor does not take it.
            PlaceholderConditional result = new PlaceholderConditional(DisplayName, cloneConditionalValues, DefaultValue) { ID = ID };

            return result;
        }
        #endregion Public Methods
        public override bool IsComplex
        {
            get
            {
                return true;
            }
        }



        /// <summary>
        /// Plain text, HTML and RTF messages can hold this placeholder; any other format returns
        /// false.
        /// </summary>
        public override bool ExistInFormat(EnumMailFormat format)
        {
            switch(format)
            {
                case EnumMailFormat.Plain:
                case EnumMailFormat.Html:
                case EnumMailFormat.Rtf:
                    return true;
                default:
                    return false;
            }
        }
    }
}

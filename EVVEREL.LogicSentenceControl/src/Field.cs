using System;
using System.Collections.Generic;
using EVVEREL.Patterns;

namespace EVVEREL.LogicSentenceControl
{
    /// <summary>
    /// An abstract field in a form of: FieldName OperatorName Value
    /// </summary>
    public abstract class Field
    {
        /// <summary>
        /// Operators supported by this field
        /// </summary>
        public abstract IEnumerable<Operator> Operators { get; }
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strName">Name of this field</param>
        /// <param name="strDescription">Description of this field for tooltips</param>
        public Field(string strName, string strDescription)
        {
            // Name must be non-empty because equality and hashing are based on it alone;
            // Description may be null.
            Ensure.ParamNotNullOrEmpty(strName, "strName");

            this.Name = strName;
            this.Description = strDescription;
        }

        /// <summary>
        /// A name for this field
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// A description for this field
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// If true, show this field on it's own row
        /// </summary>
        public bool SepareteFromNext
        {
            get;
            set;
        }

        /// <summary>
        /// Equal operator
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator == (Field left, Field right)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(left, right))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)left == null) || ((object)right == null))
            {
                // Reached when exactly one side is null; the casts to object above keep these
                // checks from calling this operator again and recursing.
                return false;
            }

            // Case insesitive compare on name
            return (string.Compare(left.Name, right.Name, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Not equal operator
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator != (Field left, Field right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Check equality
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Field field = obj as Field;
            if (field == null)
            {
                return false;
            }

            // Delegating to == keeps Equals and the operators in agreement, so names differing
            // only in case, such as "Status" and "STATUS", are equal.
            return (this == field);
        }

        /// <summary>
        /// Get hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the same case-insensitive comparer as equality so equal fields hash alike; the
            // empty fallback keeps a null Name from throwing.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name ?? string.Empty);
        }
    }
}

using System;
using System.Linq;
using ER.Shared.Settings.Filters;
using EVVEREL.Patterns;
using EVVEREL.LogicSentenceControl.ValueControls;

namespace EVVEREL.LogicSentenceControl
{
    /// <summary>
    /// An abstract operator considered as part of an LSC
    /// </summary>
    public abstract class Operator
    {
        public Operator(string strName, IValueControl valueControl)
        {
            Ensure.ParamNotNullOrEmpty(strName, "strName");
            Ensure.ParamNotNull(valueControl, "valueControl");

            this.Name = strName;
            this.ValueControl = valueControl;
        }
        /// <summary>
        /// For operators that take no value: ValueControl stays null, so callers must check it
        /// before use.
        /// </summary>
        public Operator(string strName)
        {
            Ensure.ParamNotNullOrEmpty(strName, "strName");

            this.Name = strName;
            this.ValueControl = null;
        }

        /// <summary>
        /// Get this operator as a filter
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public abstract Filter GetAsFilter(Field field, object value);

        /// <summary>
        /// The ValueControl used by this operator
        /// </summary>
        public IValueControl ValueControl
        {
            get;
            private set;
        }

        /// <summary>
        /// The operator name
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// To smooth display
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returning Name lets the operator be displayed by its name wherever the object itself
            // is shown.
            return this.Name;
        }

        /// <summary>
        /// Validate the control for this operator
        /// </summary>
        /// <returns>A ValidationResult if a problem exists, null otherwise</returns>
        public virtual ValidationResult ValidateValueControl(object value)
        {
            // Get value from control
            if (null == value)
            {
                // Base rule rejects only a null value; any non-null value passes. Derived
                // operators can override this to add their own checks.
                return new ValidationResult(ValidationResult.ValidationErrorType.ValueInvalid, Properties.Resources.IDS_ERR_NO_VALUE_DEFINED);
            }

            // If defined, valid
            return new ValidationResult();
        }

        /// <summary>
        /// Equal operator
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator == (Operator left, Operator right)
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
        public static bool operator != (Operator left, Operator right)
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

            Operator conditionsOperator = obj as Operator;
            if (conditionsOperator == null)
            {
                return false;
            }

            // Equality is by name alone, ignoring case and ValueControl, so operators named
            // "Equals" and "equals" compare equal even with different value controls.
            return (this == conditionsOperator);
        }

        /// <summary>
        /// Get hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Uses the same case-insensitive comparer as ==, so hashing stays consistent with
            // equality in sets and dictionaries.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name ?? string.Empty);
        }
    }
}

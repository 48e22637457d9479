using System.Collections.Generic;

namespace EVVEREL.LogicSentenceControl
{
    /// <summary>
    /// One row of a sentence: Field Operator Value, joined to the row before it by LogicOperator.
    /// </summary>
    public class LogicSentenceItem
    {
        public Field Field { get; set; }

        public Operator Operator { get; set; }

        public object Value { get; set; }

        public LogicOperator LogicOperator { get; set; }

        public string RowName { get; set; }
    }

    /// <summary>
    /// Rows (LogicSentenceItem) and nested groups (LogicSentenceGroup), in sentence order.
    /// </summary>
    public class LogicSentenceGroup
    {
        public LogicSentenceGroup()
        {
            Items = new List<object>();
        }

        public List<object> Items { get; private set; }

        /// <summary>
        /// The first row of the sentence, looking into nested groups; null when there is none.
        /// </summary>
        public LogicSentenceItem GetFirstItem()
        {
            foreach (object item in Items)
            {
                LogicSentenceItem first = (item as LogicSentenceItem) ?? (item as LogicSentenceGroup)?.GetFirstItem();
                if (first != null)
                {
                    return first;
                }
            }

            return null;
        }
    }

    /// <summary>
    /// The fields a sentence may use.
    /// </summary>
    public class FieldsCollection : List<Field>
    {
        public IEnumerable<Field> GetAllFields()
        {
            return this;
        }
    }

    /// <summary>
    /// The outcome of a check: valid when made with no error.
    /// </summary>
    public class ValidationResult
    {
        public enum ValidationErrorType
        {
            ValueInvalid,
            FieldNotDefined,
            OperatorNotDefined
        }

        public ValidationResult()
        {
        }

        public ValidationResult(ValidationErrorType errorType, string strMessage)
        {
            ErrorType = errorType;
            Message = strMessage;
        }

        public bool IsValid
        {
            get { return ErrorType == null; }
        }

        public ValidationErrorType? ErrorType { get; private set; }

        public string Message { get; private set; }
    }
}

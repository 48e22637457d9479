/*
 * Tests the condition builder's field, operator and value-control objects without the WPF row view
 * model. A small field and operator pair is built locally. A row picks its operator by name, and
 * an options view model lists the choices and sets the value. The operator then turns the row into
 * a header-value filter. A second test checks equality by name and the refusal of a null value.
 */
using System.Collections.Generic;
using ER.Shared.Settings.Filters;
using EVVEREL.LogicSentenceControl;
using EVVEREL.LogicSentenceControl.ValueControls;
using EVVEREL.LogicSentenceControl.ViewModel;
using Xunit;

namespace Backend.Tests
{
    // J23: the condition builder's rows (field, operator, value) turned into 005 filters. The row
    // view model itself needs WPF (CollectionViewSource, ContextMenu); the value controls do not.
    public class ConditionBuilderTests
    {
        /// <summary>
        /// These value-control options accept only strings. The option list mixes a string and an
        /// int so that the view model's conversion of each option to text can be seen: the test
        /// expects "offer" and "42".
        /// </summary>
        class TextValue : IValueControlOptions
        {
            public bool Validate(object value) { return value is string; }
            public List<object> GetOptions() { return new List<object> { "offer", 42 }; }
            public bool IsManualEditAllowed { get { return true; } }
        }

        /// <summary>
        /// This operator ignores the field and casts the value to string. A non-string value makes
        /// GetAsFilter throw InvalidCastException. The search operator fixed at construction goes
        /// into the filter unchanged.
        /// </summary>
        class HeaderValueOperator : Operator
        {
            private readonly EnumTextSearchOperator m_searchOperator;

            public HeaderValueOperator(string strName, EnumTextSearchOperator searchOperator) : base(strName, new TextValue())
            {
                m_searchOperator = searchOperator;
            }

            public override Filter GetAsFilter(Field field, object value)
            {
                return new FilterHeaderValue((string)value, m_searchOperator);
            }
        }

        class HeaderValueField : Field
        {
            public HeaderValueField(string strName) : base(strName, "Any header's value") { }

            /// <summary>
            /// Each read of Operators yields new operator instances, so a row's operator has to be
            /// found by Name rather than by reference.
            /// </summary>
            public override IEnumerable<Operator> Operators
            {
                get
                {
                    yield return new HeaderValueOperator("contains", EnumTextSearchOperator.Contains);
                    yield return new HeaderValueOperator("starts with", EnumTextSearchOperator.StartsWith);
                }
            }
        }

        [Fact]
        public void ARowOfFieldOperatorAndValueTurnsIntoItsFilter()
        {
            var field = new HeaderValueField("Header value");
            var row = new LogicSentenceItem { Field = field, LogicOperator = LogicOperator.And };
            // List.Find returns null when no operator has that name, and the view-model line below
            // would then throw NullReferenceException.
            row.Operator = new List<Operator>(field.Operators).Find(x => x.Name == "starts with");

            // The later checks read row.Value, so they depend on the value set on this view model
            // reaching the row it was given.
            var valueControl = new ValueControlOptionsVM((IValueControlOptions)row.Operator.ValueControl, row);
            Assert.Equal(new[] { "offer", "42" }, valueControl.Items);
            valueControl.Value = valueControl.Items[0];

            // The value is the string "offer", which passes the value control's Validate.
            Assert.True(row.Operator.ValidateValueControl(row.Value).IsValid);
            var filter = Assert.IsType<FilterHeaderValue>(row.Operator.GetAsFilter(row.Field, row.Value));
            Assert.Equal("offer", filter.ValuePattern);
            Assert.Equal(EnumTextSearchOperator.StartsWith, filter.ValueSearchOperator);
        }

        [Fact]
        public void FieldsAndOperatorsAreEqualByNameIgnoringCaseAndAMissingValueIsRefused()
        {
            var field = new HeaderValueField("Header value");
            // Field equality compares names ignoring case. Equal fields must also give equal hash
            // codes so that they behave alike as dictionary or set keys.
            Assert.True(field == new HeaderValueField("HEADER VALUE"));
            Assert.Equal(field.GetHashCode(), new HeaderValueField("HEADER VALUE").GetHashCode());
            Assert.False(field == null);
            // Operators compare by name only, so Contains and Equals as search operators do not
            // stop the two from being equal.
            Assert.True(new HeaderValueOperator("Contains", EnumTextSearchOperator.Contains).Equals(new HeaderValueOperator("contains", EnumTextSearchOperator.Equals)));

            // The error type and the exact message text are both asserted, so rewording the
            // message in Operator breaks this check.
            ValidationResult result = new HeaderValueOperator("contains", EnumTextSearchOperator.Contains).ValidateValueControl(null);
            Assert.Equal(ValidationResult.ValidationErrorType.ValueInvalid, result.ErrorType);
            Assert.Equal("No value defined", result.Message);
        }
    }
}

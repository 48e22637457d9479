/*
 * Reports whether the bound value is non-null, giving true or false; converting back is not
 * supported and throws.
 */
using System;
using SolraBex.Common;

namespace EVVEREL.LogicSentenceControl.BindingConverters
{
    public class NullToBooleanConverter : ValueConverter<object, bool>
    {
        public override bool Convert(object value)
        {
            return value != null;
        }

        public override object ConvertBack(bool value)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Collections.Generic;

namespace ER.Shared.AD
{
    /// <summary>
    /// The value of a directory property.
    /// </summary>
    public interface IADValue
    {
        string ToString();
    }

    /// <summary>
    /// A string property; a multi-valued property holds several strings.
    /// </summary>
    [Serializable]
    public class ADValueString : List<string>, IADValue
    {
        public ADValueString()
        {
        }

        public ADValueString(IEnumerable<string> values) : base(values)
        {
        }

        public bool Empty
        {
            get { return Count == 0; }
        }

        public override string ToString()
        {
            return string.Join("; ", this);
        }
    }
}

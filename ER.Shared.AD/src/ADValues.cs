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

    /// <summary>
    /// An integer property such as userAccountControl.
    /// </summary>
    public interface IADValueInteger : IADValue
    {
        int Value { get; }
    }

    [Serializable]
    public class ADValueInteger : IADValueInteger
    {
        public ADValueInteger(int nValue)
        {
            Value = nValue;
        }

        public int Value { get; private set; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// A binary property, such as a photo.
    /// </summary>
    public class ADValueBinary : IADValue
    {
        public ADValueBinary(byte[] value)
        {
            Value = value;
        }

        public byte[] Value { get; private set; }
    }
}

using System;
using System.Collections.Generic;

namespace ER.Shared.Common
{
    /// <summary>
    /// A list of strings, such as the e-mail addresses of one user.
    /// </summary>
    [Serializable]
    public class CStringVector : List<string>
    {
        public CStringVector()
        {
        }

        public CStringVector(string strValue)
        {
            Add(strValue);
        }

        public CStringVector(IEnumerable<string> values) : base(values)
        {
        }

        public override string ToString()
        {
            return string.Join("; ", this);
        }
    }
}

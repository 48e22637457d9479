using System;
using System.Runtime.Serialization;

namespace C2Common.AD
{
    /// <summary>
    /// A directory distinguished name as the rule filters store it.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class CDistinguishedName
    {
        [DataMember]
        private string m_strValue;

        public CDistinguishedName(string strValue)
        {
            m_strValue = strValue;
        }

        public string Value
        {
            get { return m_strValue; }
        }

        public override string ToString()
        {
            return m_strValue;
        }
    }
}

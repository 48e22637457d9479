/*
 * Data-contract font made of a family name and a size. The only constructor needs both values, and
 * neither is checked, so a null name or a zero or negative size is stored as given.
 */
using System.Runtime.Serialization;

namespace ER.Shared.Settings.Actions
{
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class Font
    {
        private string m_strFamilyName;
        private float m_fSize;

        public Font(string familyName, float size)
        {
            m_strFamilyName = familyName;
            m_fSize = size;
        }

        [DataMember]
        public string FamilyName
        {
            get
            {
                return m_strFamilyName;
            }
            set
            {
                m_strFamilyName = value;
            }
        }
        [DataMember]
        public float Size
        {
            get
            {
                return m_fSize;
            }
            set
            {
                m_fSize = value;
            }
        }
    }
}

/*
 * A user filter that selects members of one organizational unit by its distinguished name, shown
 * by canonical name in the description and the condition string. Clone rebuilds it from a copy of
 * the name's string value.
 */
using System;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFilterOrganizationalUnit : IUserFilter, Common.IDirtyIndicatorHost
    {
        
        private AD.ADDistinguishedName m_dn;

        /// <summary>
        /// Not serialized; null after binary deserialization until a host assigns one, hence the
        /// null test in the setter.
        /// </summary>
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();

        public CUserFilterOrganizationalUnit()
        {
            m_dn = new AD.ADDistinguishedName();
        }

        public CUserFilterOrganizationalUnit(string strDn)
        {
            m_dn = new AD.ADDistinguishedName(strDn);
        }

        public AD.ADDistinguishedName DistinguishedName
        {
            get { return m_dn; }
            set 
            {
                if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
                m_dn = value; 
            }
        }

        public string DisplayName
        {
            get { return "Organizational Unit"; }
        }

        public CDescription Description
        {
            get
            {
                return new CDescription {
                    new CDescriptionPartText("Member of"),
                    new CDescriptionPartLink(m_dn.ToCanonicalName(), this),
                    new CDescriptionPartText(" organizational unit")
                };
            }
        }

        public string CondtionString()
        {
           return m_dn.ToCanonicalName();
        }

        public IUserFilter Clone()
        {
            // string.Copy yields a new string with the same text; the clone also gets its own
            // distinguished-name object and a fresh dirty indicator.
            return new CUserFilterOrganizationalUnit(string.Copy(m_dn.Value()));
        }

        /// <summary>
        /// Several unit filters may coexist in one collection.
        /// </summary>
        public bool OnlyOneInstanceAllowed
        {
            get { return false; }
        }

        public bool Editable
        {
            get { return true; }
        }


        public Common.CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }

    }
}

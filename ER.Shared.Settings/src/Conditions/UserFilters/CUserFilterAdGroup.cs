/*
 * A user filter that selects members of one directory group, identified by its distinguished name.
 * The description link and the condition string both show the group's canonical name, and Clone
 * rebuilds the filter from the name's string value.
 */
using System;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFilterAdGroup : IUserFilter, Common.IDirtyIndicatorHost
    {
        private AD.ADDistinguishedName m_dn;

        /// <summary>
        /// Not serialized, so null after binary deserialization until a host assigns one; the
        /// setter checks for that.
        /// </summary>
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();

        public CUserFilterAdGroup()
        {
            m_dn = new AD.ADDistinguishedName();
        }

        public CUserFilterAdGroup(string strGroupDn)
        {
            m_dn = new AD.ADDistinguishedName( strGroupDn );
        }

        public AD.ADDistinguishedName GroupDistinguishedName
        {
            get { return m_dn; }
            set 
            {
                m_dn = value;
                if (m_dirtyIndicator != null)
                {
                    m_dirtyIndicator.IsDirty = true;
                }
            
            }
        }

        public CDescription Description
        {
            get
            {
                return new CDescription
                {
                    new CDescriptionPartText("Member of"),
                    new CDescriptionPartLink(m_dn.ToCanonicalName(), this),
                    new CDescriptionPartText(" group")
                };
            }
        }

        public string DisplayName
        {
            get { return "Active Directory group"; }
        }

        public string CondtionString()
        {
            return m_dn.ToCanonicalName();
        }

        /// <summary>
        /// Several group filters may sit in one collection.
        /// </summary>
        public bool OnlyOneInstanceAllowed
        {
            get { return false; }
        }

        public bool Editable
        {
            get { return true; }
        }

        /// <summary>
        /// The clone gets its own distinguished-name object and its own new dirty indicator, not
        /// this filter's.
        /// </summary>
        public IUserFilter Clone()
        {
            return new CUserFilterAdGroup(m_dn.Value());

        }

        public Common.CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }


    }
}

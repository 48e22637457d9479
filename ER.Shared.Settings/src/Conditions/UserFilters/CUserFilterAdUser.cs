/*
 * A user filter that selects one directory user by distinguished name, shown by canonical name in
 * the description and the condition string. Clone rebuilds it from the name's string value, so the
 * copy shares no distinguished-name object with the original.
 */
using System;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    [Serializable]
    public class CUserFilterAdUser : IUserFilter, Common.IDirtyIndicatorHost
    {
        private AD.ADDistinguishedName m_dn;

        /// <summary>
        /// Not serialized; null after binary deserialization until a host assigns one, which the
        /// setter checks.
        /// </summary>
        [NonSerialized]
        private Common.CDirtyIndicator m_dirtyIndicator = new Common.CDirtyIndicator();
        
        public CUserFilterAdUser()
        {
            m_dn = new AD.ADDistinguishedName();
        }

        public CUserFilterAdUser(string strUserDn)
        {
            m_dn = new AD.ADDistinguishedName(strUserDn);
        }

        /// <summary>
        /// Replacing the name marks dirty; changes made inside the returned object do not.
        /// </summary>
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

        public CDescription Description
        {
            get
            {
                return new CDescription
                {
                    new CDescriptionPartText("Active Directory user"),
                    new CDescriptionPartLink(m_dn.ToCanonicalName(), this)
                };
            }
        }

        public string DisplayName {
            get { return "Active Directory users"; }
        }

        public string CondtionString()
        {
            return m_dn.ToCanonicalName();
        }

        public IUserFilter Clone()
        {
            return new CUserFilterAdUser(m_dn.Value());
        }

        /// <summary>
        /// More than one user filter of this kind is allowed in a collection.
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

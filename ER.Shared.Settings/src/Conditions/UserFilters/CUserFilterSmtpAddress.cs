using System;
using System.Collections.Generic;
using ER.Shared.Common;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    /// <summary>
    /// SMTP address filter. The dirty indicator is not serialized, so after deserialization it is
    /// null until a host assigns one, which is why the setters check it before use.
    /// </summary>
    [Serializable]
    public class CUserFilterSmtpAddress: IUserFilter, IDirtyIndicatorHost
    {
        // a collection of smtp email addresses
        private CAddressVector m_vecAddresses;

        // Build-in dirty indicator
        [NonSerialized]
        private CDirtyIndicator m_dirtyIndicator = new CDirtyIndicator();

        // a boolean indicator indicating if the application should only verify the main SMTP address
        // of a recipient?  
        protected bool m_bUseMainAddressOnly = true;

        /// <summary>
        /// constructor
        /// </summary>
        public CUserFilterSmtpAddress()
        {
            //contructor
            m_vecAddresses = new CAddressVector();            
        }

        /// <summary>
        /// constructor with parameter
        /// </summary>
        /// <param name="addresses">A vector of email adresses</param>
        /// <param name="bUseMainAddressOnly">a boolean indicator indicating if the application should only verify the main SMTP address
        ///                                   of a recipient? </param>
        public CUserFilterSmtpAddress(CAddressVector addresses, bool bUseMainAddressOnly)
        {
            // The vector is stored by reference, not copied, so later changes by the caller to the
            // same vector show up in this filter.
            m_vecAddresses = addresses;
            m_bUseMainAddressOnly = bUseMainAddressOnly;
        }

        /// <summary>
        /// constructor with parameter 
        /// </summary>
        /// <param name="strAddress">a SMTP email address string</param>
        /// <param name="bUseMainAddressOnly">a boolean indicator indicating if the application should only verify the main SMTP address
        ///                                   of a recipient? </param>
        public CUserFilterSmtpAddress(string strAddress, bool bUseMainAddressOnly)
        {
            m_vecAddresses = new CAddressVector(strAddress);
            m_bUseMainAddressOnly = bUseMainAddressOnly;
        }

        /// <summary>
        /// constructor with parameter
        /// </summary>
        /// <param name="addresses">An IEnumerable of smtp email addresses</param>
        /// <param name="bUseMainAddressOnly">a boolean indicator indicating if the application should only verify the main SMTP address
        ///                                   of a recipient? </param>
        public CUserFilterSmtpAddress(IEnumerable<string> addresses, bool bUseMainAddressOnly)
        {
            m_vecAddresses = new CAddressVector(addresses);
            m_bUseMainAddressOnly = bUseMainAddressOnly; 
        }

        /// <summary>
        /// Implementate the IUserFilter interface
        /// </summary>
        public CDescription Description
        {
            get
            {
                CDescription root = new CDescription();
              
                // An empty vector also takes the singular label, so zero addresses read as "Email
                // address: ".
                if (m_vecAddresses.Count < 2)
                {
                    root.Add(new CDescriptionPartText("Email address: "));
                }
                else
                {
                    root.Add(new CDescriptionPartText("Email addresses: ")); 
                }

                // The link carries this filter as its source so an editor can find which filter to
                // open when the link is clicked.
                root.Add(new CDescriptionPartLink(m_vecAddresses.ToString(), this));
                return root;
            }
        }

        // Accessor and modifier for email addresses in m_vecAddresses
        public CAddressVector Addresses
        {
            get { return m_vecAddresses; }
            // The dirty flag is raised even when the new value equals the old one.
            set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_vecAddresses = value; }
        }

        // Accessor and modifier for m_bUseMainAddressOnly
        public bool UseMainAddressOnly
        {
            get { return m_bUseMainAddressOnly; }
            set { if (m_dirtyIndicator != null) m_dirtyIndicator.IsDirty = true; m_bUseMainAddressOnly = value; }
        }

        /// <summary>
        /// Implementation of the IUserFilter interface
        /// </summary>
        public virtual string DisplayName
        {
            get { return "Email addresses"; }
        }

        /// <summary>
        /// Implementate the IUserFilter interface
        /// </summary>
        /// <returns>The condition string</returns>
        public string CondtionString()
        {
            // Same text as the link part of Description, so both stay in step with the address
            // vector.
            return m_vecAddresses.ToString();
        }

        /// <summary>
        /// Implementation of the IUserFilter interface
        /// </summary>
        public bool OnlyOneInstanceAllowed
        {
            // False lets a rule hold several address filters at once.
            get { return false; }
        }

        /// <summary>
        /// Implementation of the IUserFilter interface
        /// </summary>
        public bool Editable
        {
            get { return true; }
        }

        /// <summary>
        /// Implementation of the IUserFilter interface
        /// </summary>
        public virtual IUserFilter Clone()
        {
            // The clone gets new string instances and a new vector, so editing the copy leaves
            // this filter's addresses untouched. It does not share or copy the dirty indicator,
            // and the copy starts with a fresh one of its own.
            List<string> vec = new List<string>();
            foreach (string address in m_vecAddresses)
            {
                vec.Add(string.Copy(address));
            }
            return new CUserFilterSmtpAddress(vec, m_bUseMainAddressOnly);
        }

        #region IDirtyIndicatorHost Members

        public CDirtyIndicator DirtyIndicator
        {
            get { return m_dirtyIndicator; }
            set { m_dirtyIndicator = value; }
        }

        #endregion
    }
}

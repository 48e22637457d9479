using System;
using System.Collections.Generic;
using ER.Shared.Common;

namespace ER.Shared.Settings.Conditions.UserFilters
{
    /// <summary>
    /// Recipient variant of the address filter. It differs only in its display name and in cloning
    /// to its own type.
    /// </summary>
    [Serializable]
    public class CUserFilterSmtpAddressRecipients : CUserFilterSmtpAddress
    {
        /// <summary>
        /// constructor
        /// </summary>
        public CUserFilterSmtpAddressRecipients()
        {
            //contructor
            m_bUseMainAddressOnly = true;
        }

        /// <summary>
        /// constructor with parameter
        /// </summary>
        /// <param name="addresses">a vector of SMTP email addresses</param>
        public CUserFilterSmtpAddressRecipients(CAddressVector addresses)
            : base(addresses, true)
        { }

        /// <summary>
        /// constructor with parameter
        /// </summary>
        /// <param name="strAddress">a SMTP email address string</param>
        /// <param name="bUseMainAddressOnly">a boolean indicator indicating if the application should only verify the main SMTP address
        ///                                   of a recipient? </param>
        public CUserFilterSmtpAddressRecipients(string strAddress, bool bUseMainAddressOnly)
            : base(strAddress, bUseMainAddressOnly)
        { }

        /// <summary>
        /// constructor with parameter
        /// </summary>
        /// <param name="addresses">An IEnumerable of SMTP Email addresses</param>
        /// <param name="bUseMainAddressOnly">a boolean indicator indicating if the application should only verify the main SMTP address
        ///                                   of a recipient? </param>
        public CUserFilterSmtpAddressRecipients(IEnumerable<string> addresses, bool bUseMainAddressOnly)
            : base(addresses, bUseMainAddressOnly)
        { }

        /// <summary>
        /// Implementation of the IUserFilter interface
        /// </summary>
        public override string DisplayName
        {
            get { return "E-mail"; }
        }

        /// <summary>
        /// Implementation of the IUserFilter interface
        /// </summary>
        public override IUserFilter Clone()
        {
            // This must override the base Clone, or a copy would come back as the base type and
            // show the base display name.
            List<string> vec = new List<string>();
            foreach (string address in Addresses)
            {
                vec.Add(string.Copy(address));
            }
            return new CUserFilterSmtpAddressRecipients(vec, m_bUseMainAddressOnly);
        }

    }
}

using System;
using System.Net.Mail;

namespace EVVEREL.Ews.Client.Abstractions
{
    public static class EmailValidator
    {
        /// <summary>
        /// True for a bare address such as user@contoso.com; a display name or blank text is
        /// refused.
        /// </summary>
        public static bool IsValidEmailAddress(string strEmailAddress)
        {
            if (string.IsNullOrWhiteSpace(strEmailAddress))
            {
                return false;
            }

            try
            {
                return new MailAddress(strEmailAddress).Address == strEmailAddress;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}

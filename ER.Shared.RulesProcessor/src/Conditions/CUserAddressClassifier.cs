/*
 * Decides whether a user address is internal, meaning a directory distinguished name can be found
 * for it. A location already set on the address decides the answer outright. Otherwise senders and
 * recipients are judged by address type, and the filter options decide whether the cache is asked
 * to look the user up in ActiveDirectory. GetObjectDN supplies the name: it takes the address's
 * own value first and queries the cache only when the matching deep-search option is on.
 */
using ER.Shared.Common;
using ER.Shared.AD;
using C2Common;

namespace ER.Shared.RulesProcessor.Conditions
{
    class CUserAddressClassifier
    {
        /// <summary>
        /// Every path that finds no name ends in false, as does any address type other than sender
        /// or recipient.
        /// </summary>
        public bool IsAddressInternal(UserAddress address, ADCache cache, CUserFilterOptions options, IAgentLogFile logFile)
        {
            //check whether the address location is already set
            logFile.LogInfoMessage(string.Format("Checking user {0} location.", address.SmtpAddress), EnumC2LogFileLevel.LOG_HIGH);

            if (address.UserLocation == UserAddress.EnumUserLocation.ULOC_INTERNAL)
            {
                logFile.LogInfoMessage("User address already classified as internal one", EnumC2LogFileLevel.LOG_HIGH);
                return true;
            }
            else if (address.UserLocation == UserAddress.EnumUserLocation.ULOC_EXTERNAL)
            {
                logFile.LogInfoMessage("User address already classified as external one", EnumC2LogFileLevel.LOG_HIGH);
                return false;
            }

            //if not, we need to check it by checking existence of DistinguishedName value
            switch (address.AddressType)
            {
                case UserAddress.EnumAddressType.EA_SENDER:
                    // A sender with any stored DN is internal without a lookup.
                    if (address.DistinguishedName.Length > 0)
                        return true;

                    if (options.DeepSenderAdSearch)
                    {
                        string strDN = this.GetObjectDN(address, cache, options, logFile);
                        if (strDN.Length > 0)
                            return true;
                    }
                    break;

                // A recipient's own DN is only read through GetObjectDN, so with
                // DeepRecipientAdSearch off a recipient counts as external even when it carries a
                // DN.
                case UserAddress.EnumAddressType.EA_RECIPIENT:
                    if (options.DeepRecipientAdSearch)
                    {
                        string strDN = this.GetObjectDN(address, cache, options, logFile);
                        if (strDN.Length > 0)
                            return true;
                    }
                    break;
            }

            return false;
        }

        public string GetObjectDN(UserAddress userAddress, ADCache cache, CUserFilterOptions options, IAgentLogFile logFile)
        {
            // The stored DN is trimmed first, so a value of only spaces counts as missing and
            // comes back as the empty string when no lookup runs.
            string strObjectDN = userAddress.DistinguishedName.Trim();
            if (strObjectDN.Length > 0)
                return strObjectDN;

            // The lookup runs only for a sender with DeepSenderAdSearch on or a recipient with
            // DeepRecipientAdSearch on; any other combination returns the empty trimmed DN.
            if ((userAddress.AddressType == UserAddress.EnumAddressType.EA_SENDER && options.DeepSenderAdSearch) ||
                (userAddress.AddressType == UserAddress.EnumAddressType.EA_RECIPIENT && options.DeepRecipientAdSearch))
            {
                logFile.LogInfoMessage(string.Format("User {0} has no DN. Querying ActiveDirectory.", userAddress.SmtpAddress), EnumC2LogFileLevel.LOG_HIGH);

                UserAdData objADData = cache.GetUser(userAddress, logFile);
                // A missing user, property set or DN property leaves the result empty, which
                // IsAddressInternal reads as not internal.
                if (objADData != null)
                {
                    ADQueryResultset props = objADData.Properties;
                    if (props != null)
                    {
                        IADValue value = props.FindValue(ADPropertyNamesContainer.LdapDistinguishedName);
                        if (value != null)
                        {
                            strObjectDN = value.ToString();
                        }
                    }
                }
            }

            return strObjectDN;
        }
    }
}

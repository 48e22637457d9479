/*
 * Decides whether one user address passes a collection of user filters. The public Proceed stores
 * the address and the trace node in fields, then hands each filter to m_methods. The registered
 * Proceed overloads each handle one filter type, using Active Directory data from the context
 * cache or the address classifier, and leave their outcome in m_bResult, which the public Proceed
 * reads after each call. Every overload reads the stored address, so the public Proceed must set
 * it before anything is invoked; most overloads also add a condition item under the trace node and
 * log a debug line.
 */
using C2Common;
using C2Common.Containers;
using C2Common.Multimethods;
using ER.Shared.AD;
using ER.Shared.RulesProcessor.Trace;
using ER.Shared.Settings.Conditions.UserFilters;
using Common = ER.Shared.Common;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Conditions
{
	public class CEvaluatorUserIs
	{
        #region Constructor
        /// <summary>
        /// Registers one Proceed overload per filter type, eleven in all. A filter type with no
        /// entry here has no overload to set m_bResult.
        /// </summary>
        public CEvaluatorUserIs(IRulesProcessorContext context)
        {
            m_context = context;
            m_methods.Add(new CMethodPtr<CUserFilterAdGroup, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterAdProperty, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterAdUser, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterExternalUser, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterInternalUser, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterOrganizationalUnit, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterSmtpAddress, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterSmtpAddressRecipients, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterDisabledInAD, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterNotExistingInAD, IUserFilter>(Proceed));
            m_methods.Add(new CMethodPtr<CUserFilterAllUsers, IUserFilter>(Proceed));
        }
        #endregion
        #region Interface
        /// <summary>
        /// bResult stays false inside the loop, so the method returns true at the first filter
        /// whose overload leaves m_bResult true and false when none does, which makes the filters
        /// an OR. Filters after the first match are not evaluated, and an empty collection gives
        /// false.
        /// </summary>
        public bool Proceed(CUserFiltersCollection filters, UserAddress addressToCheck, CTreeNode<CTraceItemCondition> trace)
		{
            m_trace = trace;
            bool bResult = false;
            m_addressToCheck = addressToCheck;            
            foreach (IUserFilter filter in filters)
            {
                // Runs the overload for this filter, which writes its verdict into m_bResult
                // before the two checks below read it.
                m_methods.Invoke(filter);

                if((bResult == true)&&(m_bResult == false))
                    return false;

                if ((bResult == false) && (m_bResult == true))
                    return true;
            }

            return bResult;
		}
        #endregion
        #region Processing
        /// <summary>
        /// Membership comes only from the cached group list of the user. When the cache has no
        /// entry for the address, the result stays false and the trace item is marked as failed.
        /// </summary>
        private void Proceed(CUserFilterAdGroup filter)
        {
            m_bResult = false;

            ADDistinguishedName groupDN = filter.GroupDistinguishedName;
            string strTrace = string.Format("Checking if user '{0}' belongs to group '{1}'", m_addressToCheck.SmtpAddress, groupDN.ToCanonicalName());
            CTraceItemCondition traceItem = new CTraceItemCondition(strTrace);
            m_trace.AddChild(traceItem);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            UserAdData userData = m_context.Cache.GetUser(m_addressToCheck, m_context.AgentLogFile);
            if (userData != null)
            {
                m_bResult = userData.Groups.FindItem(groupDN.Value(), m_context.AgentLogFile);
                m_context.AgentLogFile.LogInfoMessage(string.Format("AD Group Filter: info about '{0}' membership in '{1}' found in cache. Result: {2}", 
                    m_addressToCheck.SmtpAddress, groupDN, m_bResult), EnumC2LogFileLevel.Debug);
            }
            traceItem.Succeeded = m_bResult;
        }

        /// <summary>
        /// A missing cache entry or null property set gives false. Otherwise
        /// CompareAdPropertyValues applies the AND or OR mode of the criteria.
        /// </summary>
        private void Proceed(CUserFilterAdProperty filter)
        {
            ADPropertyCompareCriteria criteria = filter.Criteria;
            m_bResult = false;

            string strTrace = string.Format("Checking if properties of '{0}' match criteria '{1}'", m_addressToCheck.SmtpAddress, criteria);
            CTraceItemCondition traceItem = new CTraceItemCondition(strTrace);
            m_trace.AddChild(traceItem);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            UserAdData userData = m_context.Cache.GetUser(m_addressToCheck, m_context.AgentLogFile);
            if (userData != null)
            {
                ADQueryResultset userProperties = userData.Properties;
                if (userProperties != null)
                {
                    m_bResult = CompareAdPropertyValues(userProperties, criteria);
                }
            }
            traceItem.Succeeded = m_bResult;
        }

        private void Proceed(CUserFilterAdUser filter)
        {
            m_bResult = false;
            ADDistinguishedName userDN = filter.DistinguishedName;

            string strTrace = string.Format("Checking if user '{0}' matches ActiveDirecory user '{1}'", m_addressToCheck.SmtpAddress, userDN.ToCanonicalName());
            CTraceItemCondition traceItem = new CTraceItemCondition(strTrace);
            m_trace.AddChild(traceItem);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            
            // The classifier returns an empty string when it finds no object, and that leaves the
            // result false. Otherwise the address's distinguished name must equal the filter's
            // name exactly.
            string strUserDN = m_addressClassifier.GetObjectDN(m_addressToCheck, m_context.Cache, m_context.UserFilterOptions, m_context.AgentLogFile);
            if (strUserDN.Length > 0)
            {
                ADDistinguishedName addressDN = new ADDistinguishedName(strUserDN);
                if (addressDN.Equals(userDN))
                {
                    m_bResult = true;
                }
            }
            traceItem.Succeeded = m_bResult;
        }

        /// <summary>
        /// This is the negation of the internal-user check below, with the same classifier, cache
        /// and options.
        /// </summary>
        private void Proceed(CUserFilterExternalUser filter)
        {
            m_bResult = false;

            string strTrace = string.Format("Checking if user '{0}' is external one.", m_addressToCheck.SmtpAddress);
            CTraceItemCondition traceItem = new CTraceItemCondition(strTrace);
            m_trace.AddChild(traceItem);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            m_bResult = !m_addressClassifier.IsAddressInternal(m_addressToCheck, m_context.Cache, m_context.UserFilterOptions, m_context.AgentLogFile);
            traceItem.Succeeded = m_bResult;
        }
        private void Proceed(CUserFilterInternalUser filter)
        {
            m_bResult = false;

            string strTrace = string.Format("Checking if user '{0}' is internal one.", m_addressToCheck.SmtpAddress);
            CTraceItemCondition traceItem = new CTraceItemCondition(strTrace);
            m_trace.AddChild(traceItem);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            m_bResult = m_addressClassifier.IsAddressInternal(m_addressToCheck, m_context.Cache, m_context.UserFilterOptions, m_context.AgentLogFile);
            traceItem.Succeeded = m_bResult;
        }
        /// <summary>
        /// Unlike the user filter above, this passes when the user's distinguished name contains
        /// the unit's name, so users in nested units also match.
        /// </summary>
        private void Proceed(CUserFilterOrganizationalUnit filter)
        {
            m_bResult = false;
            ADDistinguishedName orgUnitDN = filter.DistinguishedName;

            string strTrace = string.Format("Checking if user '{0}' belongs to organizational unit '{1}'", m_addressToCheck.SmtpAddress, orgUnitDN.ToCanonicalName());
            CTraceItemCondition traceItem = new CTraceItemCondition(strTrace);
            m_trace.AddChild(traceItem);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            string strUserDN = m_addressClassifier.GetObjectDN(m_addressToCheck, m_context.Cache, m_context.UserFilterOptions, m_context.AgentLogFile);
            if (strUserDN.Length > 0)
            {
                ADDistinguishedName addressDN = new ADDistinguishedName(strUserDN);
                if (addressDN.Contains(orgUnitDN))
                {
                    m_bResult = true;
                }
            }
            traceItem.Succeeded = m_bResult;
        }
        /// <summary>
        /// Sets no trace result here; CheckSmtpAddress adds its own trace item and marks it only on
        /// a match.
        /// </summary>
        private void Proceed(CUserFilterSmtpAddress filter)
        {
            m_bResult = CheckSmtpAddress(filter.Addresses, filter.UseMainAddressOnly);
        }
        /// <summary>
        /// Same check as the sender-address filter, against the filter's own address list.
        /// </summary>
        private void Proceed(CUserFilterSmtpAddressRecipients filter)
        {
            m_bResult = CheckSmtpAddress(filter.Addresses, filter.UseMainAddressOnly);
        }
        /// <summary>
        /// Logs but adds no trace item. The result is true only when the cached userAccountControl
        /// value has the account-disable bit set.
        /// </summary>
        private void Proceed(CUserFilterDisabledInAD filter)
        {
            m_bResult = false;

            string strTrace = string.Format("Checking if user {0} is disabled in AD", m_addressToCheck.SmtpAddress);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            UserAdData userData = m_context.Cache.GetUser(m_addressToCheck, m_context.AgentLogFile);
            if (userData != null)
            {
                ADQueryResultset userProperties = userData.Properties;
                if (userProperties != null)
                {
                    IADValueInteger value = userProperties.FindValue("userAccountControl") as IADValueInteger;
                    if (value != null)
                    {
                        // Example: 514 is 512 plus 2, so 514 & 2 = 2 and the account counts as
                        // disabled; 512 & 2 = 0 and it does not.
                        const int ADS_UF_ACCOUNTDISABLE = 2;
                        int userAccountControl = value.Value;
                        if ((userAccountControl & ADS_UF_ACCOUNTDISABLE) != 0)
                        {
                            m_bResult = true;
                        }
                    }
                }
            }           
        }
        /// <summary>
        /// True only when the cache returns an entry for the address whose property set is null or
        /// empty. When GetUser returns null, the result stays false. No trace item is added.
        /// </summary>
        private void Proceed(CUserFilterNotExistingInAD filter)
        {
            m_bResult = false;

            string strTrace = string.Format("Checking if address {0} is not existing in AD", m_addressToCheck.SmtpAddress);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            UserAdData userData = m_context.Cache.GetUser(m_addressToCheck, m_context.AgentLogFile);
            if (userData != null)
            {
                ADQueryResultset userProperties = userData.Properties;
                if ((userProperties == null) || (userProperties.Count == 0))
                {
                    m_bResult = true;
                }
            }
        }
        /// <summary>
        /// Matches every address; the trace item records the match with the classification on a
        /// second line.
        /// </summary>
        private void Proceed(CUserFilterAllUsers filter)
        {
            m_bResult = true;

            string strTrace = string.Format("Checking if user '{0}' belongs to 'All users'.{1}Classified to 'All users'",
                m_addressToCheck.SmtpAddress, System.Environment.NewLine);

            CTraceItemCondition traceItem = new CTraceItemCondition(strTrace);
            m_trace.AddChild(traceItem);
            m_context.AgentLogFile.LogInfoMessage(strTrace, EnumC2LogFileLevel.Debug);

            traceItem.Succeeded = m_bResult;
        }
        #endregion
        #region Internals
       

        /// <summary>
        /// In AND mode, a missing property or any mismatch returns false at once. In OR mode,
        /// missing properties are skipped and the first match returns true. A loop that runs to the
        /// end returns the mode itself, so an empty criteria list gives true for AND and false for
        /// OR.
        /// </summary>
        protected bool CompareAdPropertyValues(ADQueryResultset userProperties, ADPropertyCompareCriteria criteria)
        {
            bool and = criteria.AndCondition;
            foreach (ADPropertyCompareCriterion propertyToCheckValue in criteria)
            {
                ADPropertyName propertyName = propertyToCheckValue.PropertyName;
                IADValue actValue = userProperties.FindValue(propertyName.LdapName);
                if (actValue == null)
                {
                    if (!and)
                        continue;

                    return false;
                }
                bool bMatch = ADValuesComparator.Compare(actValue, propertyToCheckValue);
                if ((bMatch == true) && (and == false))
                    return true;

                if ((bMatch == false) && (and == true))
                    return false;
            }
            return and;
        }
        /// <summary>
        /// Matches the address patterns against either the main address alone or every SMTP address
        /// of the cached user. Any exception is swallowed and gives false.
        /// </summary>
        private bool CheckSmtpAddress(Common.CAddressVector vecAddressesPatterns, bool bUseMainAddressOnly)
        {
            m_context.AgentLogFile.LogInfoMessage(string.Format("Checking if user '{0}' has address matching following list: {1}",
                m_addressToCheck.SmtpAddress, vecAddressesPatterns.ToString()), EnumC2LogFileLevel.Debug);

            bool bResult = false;
            try
            {
                Common.CStringVector vecAddresses;
                CTraceItemCondition traceItem;
                string strAddress = m_addressToCheck.SmtpAddress;
                vecAddresses = new Common.CStringVector(strAddress);
                // In main-address mode, the cache is not consulted at all; the check uses the
                // single address stored by the public Proceed.
                if (bUseMainAddressOnly == true)
                {
                    traceItem = new CTraceItemCondition(string.Format("Checking if user '{0}' has main address matching following list: {1}",
                        m_addressToCheck.SmtpAddress, vecAddressesPatterns.ToString()));
                    m_trace.AddChild(traceItem);                    
                }
                else
                {
                    traceItem = new CTraceItemCondition(string.Format("Checking if user '{0}' has any of his addresses matching following list: {1}",
                        m_addressToCheck.SmtpAddress, vecAddressesPatterns.ToString()));

                    m_trace.AddChild(traceItem);

                    // The cached address list replaces the main address only when it is non-empty;
                    // otherwise the main address is still checked.
                    UserAdData userData = m_context.Cache.GetUser(m_addressToCheck, m_context.AgentLogFile);
                    if (userData != null)
                    {
                        Common.CStringVector vecAdAddresses = new Common.CStringVector(userData.AllSmtpAddresses());
                        if (vecAdAddresses.Count > 0)
                        {
                            vecAddresses = vecAdAddresses;
                        }
                    }

                }
                
                bResult = vecAddressesPatterns.MatchAddress(vecAddresses);
                // The trace item is marked only on a match, so a failed or thrown check leaves it
                // at its default.
                if ((bResult == true)&&(traceItem!=null))
                {
                    traceItem.Succeeded = true;
                }
            }
            catch (System.Exception)
            {

            }
            return bResult;
        }

        #endregion
        #region Data members
        /// <summary>
        /// Set once in the constructor; the cache, log file and user filter options all come from
        /// it.
        /// </summary>
        protected IRulesProcessorContext m_context;
        /// <summary>
        /// Per-call state: the public Proceed overwrites these two fields on every call, and the
        /// overloads read them.
        /// </summary>
        protected CTreeNode<CTraceItemCondition> m_trace;
        protected UserAddress m_addressToCheck;
        protected CMethodsContainer<IUserFilter> m_methods = new CMethodsContainer<IUserFilter>();
        CUserAddressClassifier m_addressClassifier = new CUserAddressClassifier();
        /// <summary>
        /// Written by each overload and read by the public Proceed right after each Invoke.
        /// </summary>
        protected bool m_bResult;
        #endregion
    }
}

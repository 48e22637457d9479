/*
 * Bundles read-only state for the rules processor: a cache, user filter options, an agent log
 * file, services, demo markers, licensed users and two boolean flags.
 */
using ER.Shared.RulesProcessor.Conditions;

namespace ER.Shared.RulesProcessor
{
    public interface IRulesProcessorContext
    {
        AD.ADCache Cache
        {
            get;
        }


		CUserFilterOptions UserFilterOptions
		{
			get;
		} 
        

		Common.IAgentLogFile AgentLogFile
		{
			get;
		}

		Common.IServicesContainer Services
		{
			get;
		}

		

		bool RunningUnderExchange
		{
			get;
		}


		IDemoMarkers DemoMarkers
		{
			get;
		}


        ILicensedUsersContainer LicensedUsers
        {
            get;
        }

        bool HexHtmlEntities
        {
            get;
        }
    }
}

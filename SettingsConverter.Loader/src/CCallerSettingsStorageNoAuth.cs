/*
 * Connects the base engine caller to the unauthenticated Settings Storage endpoint. In stand-alone
 * mode it calls Create with the configured address and checks nothing. Otherwise each server from
 * the engine topology is tried in turn until one echoes the local version back, and each failure
 * resets the caller before the next attempt. If all fail, the last FaultException or a resource
 * error is thrown.
 */
using System;
using System.ServiceModel;
using C2Common.LogFile;
using ER.Configuration;
using ER.Engine.Common;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	public class CCallerSettingsStorageNoAuth : CEngineCallerT<ISettingsStorage>
	{
		private const string EndpointSubPathNoAuth = "ER.Engine/SettingsStorage/NoAuth";

		public CCallerSettingsStorageNoAuth()
		{
			if (CNetworkConfigLoader.Load().StandAloneMode)
			{
				Create(Properties.Settings.Default.AddressSettingsStorage);
				return;
			}
			FaultException lastFault = null;
			string version = VersionChecker.GetVersion();
			CEnginesTopology cEnginesTopology = new CEnginesTopology(CServiceDescription.DescriptionEngine, null);
			foreach (string strServer in cEnginesTopology.EnumServers(null))
			{
				if (string.IsNullOrEmpty(strServer))
				{
					continue;
				}
				try
				{
					string url = new Uri(new Uri(strServer), EndpointSubPathNoAuth).ToString();
					Create(url);
					string strData = Service.Echo(version);
					if (version != strData)
					{
						throw new Exception(Resources.IDS_CHECK_STEP_ERROR_WRONG_RESPONSE);
					}
					return;
				}
				catch (FaultException ex)
				{
					lastFault = ex;
					Reset();
					continue;
				}
				catch (Exception)
				{
					Reset();
					continue;
				}
			}
			if (lastFault != null)
			{
				throw lastFault;
			}
			throw new Exception(Resources.IDS_CHECK_STEP_ERROR_NO_SETTINGS_STORAGE_FOUND);
		}
	}
}

/*
 * Locates a Sent Items Update service client for the rest of the loader. In stand-alone mode the
 * constructor builds a client for the configured address without contacting it. Otherwise it walks
 * the servers the engine topology lists, keeps the first whose Echo returns the local version, and
 * throws if none does. Callers read the chosen client through Service and its address through Url.
 */
using System;
using System.ServiceModel;
using C2Common.LogFile;
using ER.Configuration;
using SettingsConverter.Loader.Properties;
using SettingsConverter.Loader.SentItemsUpdateService;

namespace SettingsConverter.Loader
{
	public class CCallerSentItemsUpdate
	{
		private const string EndpointName = "EndpointHttpSentItemsUpdater";

		private SentItemsUpdaterClient m_service;

		public SentItemsUpdaterClient Service
		{
			get
			{
				return m_service;
			}
		}

		/// <summary>
		/// Returns null instead of throwing when no client was kept in m_service.
		/// </summary>
		public Uri Url
		{
			get
			{
				if (m_service == null)
				{
					return null;
				}
				return m_service.Endpoint.Address.Uri;
			}
		}

		public CCallerSentItemsUpdate()
		{
			if (ER.Configuration.CNetworkConfigLoader.Load().StandAloneMode)
			{
				m_service = new SentItemsUpdaterClient(EndpointName, Properties.Settings.Default.AddressSentItemsUpdate);
				return;
			}
			// Only the most recent FaultException is remembered, so a server that answered with a
			// service fault is reported ahead of the generic message below; other exceptions are
			// dropped.
			FaultException lastFault = null;
			string version = VersionChecker.GetVersion();
			CEnginesTopology cEnginesTopology = new CEnginesTopology(CServiceDescription.DescriptionSentItemsUpdate, null);
			foreach (string strServer in cEnginesTopology.EnumServers(null))
			{
				SentItemsUpdaterClient sentItemsUpdaterClient = null;
				try
				{
					sentItemsUpdaterClient = new SentItemsUpdaterClient(EndpointName, strServer);
					if (sentItemsUpdaterClient != null)
					{
						// The version round trip shows the endpoint is reachable and answering. A
						// mismatch is thrown into the generic catch, so this server is abandoned
						// like an unreachable one.
						string strData = sentItemsUpdaterClient.Echo(version);
						if (version != strData)
						{
							throw new Exception("Wrong response from server received.");
						}
						m_service = sentItemsUpdaterClient;
						return;
					}
					continue;
				}
				catch (FaultException ex)
				{
					lastFault = ex;
					// Abort releases a faulted channel without another round trip before the next
					// server is tried.
					sentItemsUpdaterClient?.Abort();
					continue;
				}
				catch (Exception)
				{
					sentItemsUpdaterClient?.Abort();
					continue;
				}
			}
			if (lastFault != null)
			{
				throw lastFault;
			}
			throw new Exception("Unable to find any Sent Items Update service in the domain. Make sure that at least one Sent Items Update service is installed and running in your domain environment.");
		}
	}
}

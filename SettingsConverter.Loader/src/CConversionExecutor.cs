/*
 * Converts a legacy settings file into the current exported format and, unless told not to,
 * uploads the result to the services. Proceed picks a converter from the provider and runs it into
 * a fresh trace. It then passes the result through ConvertForNewestExported, which round-trips
 * each part through XML files in a temporary folder. Uploads go rule by rule and part by part,
 * each guarded on its own, so one failure is logged to the trace and the rest continue. Trace and
 * Result are read after Proceed returns.
 */
using System;
using System.IO;
using System.Linq;
using C2Common.LogFile;
using ER.Converter;
using ER.Engine.Settings;
using Legacy.Version29.SentItemsUpdate;
using Settings;
using Settings.Advanced;
using Settings.Exported;
using Settings.Phrases;
using Settings.Security;
using SettingsConverter.Common;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	public class CConversionExecutor
	{
		/// <summary>
		/// Adapts the loader's log to the IConversionLog that the converter library expects,
		/// silently dropping messages when no log was given.
		/// </summary>
		private class ConversionLogWrapper : IConversionLog
		{
			private IC2LogFile2 m_log;

			public ConversionLogWrapper(IC2LogFile2 log)
			{
				m_log = log;
			}

			public void LogErrorMessage(string strMessage)
			{
				if (m_log != null)
				{
					m_log.LogErrorMessage(strMessage);
				}
			}

			public void LogInfoMessage(string strMessage)
			{
				if (m_log != null)
				{
					m_log.LogInfoMessage(strMessage);
				}
			}
		}

		/// <summary>
		/// Passed as the tenant name for the security and phrase uploads.
		/// </summary>
		private const string DefaultTenantName = null;

		private CConversionTrace m_trace;

		private CConverterProvider m_converterProvider;

		private IC2LogFile2 m_log;

		public CConversionTrace Trace
		{
			get
			{
				return m_trace;
			}
		}

		/// <summary>
		/// Set by Proceed after a converter runs; null when ConvertForNewestExported fails.
		/// </summary>
		public ExportedSettings Result { get; private set; }

		/// <summary>
		/// When true, Proceed returns after building Result and contacts no service.
		/// </summary>
		public bool DontUpload { get; set; }

		public CConversionExecutor(CConverterProvider converterProvider, IC2LogFile2 log)
		{
			m_converterProvider = converterProvider;
			m_log = log;
		}

		public void Proceed(string strDatFilePath)
		{
			m_log.LogInfoMessage($"Proceeding file {strDatFilePath} conversion");
			try
			{
				// A new trace is made for each call before any check, so even a missing file is
				// recorded in it by the outer catch.
				m_trace = new CConversionTrace();
				if (!File.Exists(strDatFilePath))
				{
					throw new FileNotFoundException(string.Format(Resources.IDS_FILE_NOT_FOUND, strDatFilePath));
				}
				// The first converter whose CanConvert accepts the file wins. Null means no
				// converter knows the format, which is recorded as an error item without throwing.
				ISettingsConverter settingsConverter = m_converterProvider.GetSettingsConverter(strDatFilePath);
				if (settingsConverter == null)
				{
					m_trace.Add(new CConversionTraceItem("Error while importing settings ", $"Failed to convert settings from {strDatFilePath}", EnumConversionResultState.Error));
					m_log.LogErrorMessage("No converter found");
					return;
				}
				CConversionResult conversionResult = settingsConverter.Proceed(strDatFilePath, m_trace, m_log);
				Result = ConvertForNewestExported(conversionResult);
				// A null Result means the intermediate conversion failed and already added its own
				// trace error, so nothing is uploaded.
				if (DontUpload || Result == null)
				{
					return;
				}
				// This constructor throws when no Settings Storage server answers. The outer catch
				// then records it and skips every upload, including the Sent Items Update
				// settings.
				CCallerSettingsStorageNoAuth cCallerSettingsStorageNoAuth = new CCallerSettingsStorageNoAuth();
				m_trace.Hostname = (string.IsNullOrEmpty(cCallerSettingsStorageNoAuth.Url) ? string.Empty : new Uri(cCallerSettingsStorageNoAuth.Url).Host);
				if (string.IsNullOrEmpty(cCallerSettingsStorageNoAuth.Url))
				{
					m_trace.Add(CConversionTraceItem.CreateSubmitItem("Sumbmitting rules", "Failed to find any Exchange Rules service", EnumConversionResultState.Warning));
					m_log.LogInfoMessage("Skipping rules uploading");
					return;
				}
				// Disposes the caller once the rule, advanced, security and phrase uploads finish;
				// the Sent Items Update upload below uses its own client.
				using (cCallerSettingsStorageNoAuth)
				{
					// Each rule gets its own try, so one rejected rule adds an error item and the
					// loop moves on to the next.
					foreach (RuleDesc rule in Result.RulesSettings.Rules)
					{
						try
						{
							cCallerSettingsStorageNoAuth.Service.AddRule(null, rule);
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(string.Format(Resources.IDS_REPORT_SUBMITTING_RULE, rule.Name), null, EnumConversionResultState.Success));
						}
						catch (Exception ex)
						{
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(string.Format(Resources.IDS_REPORT_SUBMITTING_RULE, rule.Name), ex.Message, EnumConversionResultState.Error));
							m_log.LogException(ex);
						}
					}
					if (Result.AdvancedSettings != null)
					{
						try
						{
							cCallerSettingsStorageNoAuth.Service.UploadAdvancedSettings(Result.AdvancedSettings);
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(Resources.IDS_REPORT_UPLOADING_ADVANCED_SETTINGS, null, EnumConversionResultState.Success));
						}
						catch (Exception ex)
						{
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(Resources.IDS_REPORT_UPLOADING_ADVANCED_SETTINGS, ex.Message, EnumConversionResultState.Error));
							m_log.LogException(ex);
						}
					}
					if (Result.SecuritySettings != null)
					{
						try
						{
							// The ID array and the role array come from the same sequence in the
							// same order, so the i-th ID belongs to the i-th role.
							ItemsSnapshotT<SecurityRole> roleSnapshot = new ItemsSnapshotT<SecurityRole>(Result.SecuritySettings.Roles.Select((SecurityRole x) => x.ID).ToArray(), null, null, Result.SecuritySettings.Roles.ToArray());
							cCallerSettingsStorageNoAuth.Service.UploadRulesSecuritySettings(DefaultTenantName, roleSnapshot, Result.SecuritySettings.SecurityEnabled);
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(Resources.IDS_REPORT_UPLOADING_SECURITY_SETTINGS, null, EnumConversionResultState.Success));
						}
						catch (Exception ex)
						{
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(Resources.IDS_REPORT_UPLOADING_SECURITY_SETTINGS, ex.Message, EnumConversionResultState.Error));
							m_log.LogException(ex);
						}
					}
					if (Result.PhrasesSettings != null)
					{
						try
						{
							cCallerSettingsStorageNoAuth.Service.UploadPhrases(DefaultTenantName, new PhrasesSettings(Result.PhrasesSettings.Phrases));
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(Resources.IDS_REPORT_UPLOADING_PHRASES, null, EnumConversionResultState.Success));
						}
						catch (Exception ex)
						{
							m_trace.Add(CConversionTraceItem.CreateSubmitItem(Resources.IDS_REPORT_UPLOADING_PHRASES, ex.Message, EnumConversionResultState.Error));
							m_log.LogException(ex);
						}
					}
				}
				// Runs after the storage caller is disposed and is reached even when some storage
				// uploads failed.
				if (Result.SentItemsUpdateSettings != null)
				{
					CCallerSentItemsUpdate cCallerSentItemsUpdate = new CCallerSentItemsUpdate();
					// Returns without adding a trace item when no client was kept.
					if (cCallerSentItemsUpdate.Service == null)
					{
						return;
					}
					try
					{
						cCallerSentItemsUpdate.Service.UploadSettings(Result.SentItemsUpdateSettings.ConvertToProxy());
						m_trace.Add(CConversionTraceItem.CreateSubmitItem("Submitting Sent Items Updater settings", null, EnumConversionResultState.Success));
					}
					catch (Exception ex)
					{
						m_trace.Add(CConversionTraceItem.CreateSubmitItem("Submitting Sent Items Updater settings", ex.Message, EnumConversionResultState.Error));
						m_log.LogException(ex);
					}
				}
			}
			catch (Exception ex)
			{
				m_trace.Add(new CConversionTraceItem("Error while importing settings ", ex.Message, EnumConversionResultState.Error));
				m_log.LogException(ex);
			}
		}

		/// <summary>
		/// Brings a legacy conversion result up to the current ExportedSettings shape. Each
		/// non-null part is stored as an XML file with a fixed name in a new GUID-named folder
		/// under the temp path, and the converter library then collects that folder. After an
		/// exception it adds a trace error and returns null. The folder is deleted in both cases,
		/// and a failed delete is ignored.
		/// </summary>
		private ExportedSettings ConvertForNewestExported(CConversionResult result)
		{
			string strTempDirPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			try
			{
				m_log.LogInfoMessage("Prepating ExportedSettings object.");
				Directory.CreateDirectory(strTempDirPath);
				// Rules are written only when both the engine settings and their rule list exist;
				// the list is copied into an array for RulesSettings.
				if (result.EngineSettings != null && result.EngineSettings.Rules != null)
				{
					RulesSettings rulesSettings = new RulesSettings();
					rulesSettings.Rules = result.EngineSettings.Rules.ToArray();
					new CSettingsLoaderT<RulesSettings>(Path.Combine(strTempDirPath, "ExchangeRules.3.xml")).Store(rulesSettings);
				}
				if (result.SecuritySettings != null)
				{
					// Stored under the legacy RulesSecuritySettings type, unlike the other parts,
					// which use current types.
					new CSettingsLoaderT<Legacy.Version26.Security.RulesSecuritySettings>(Path.Combine(strTempDirPath, "RulesSecurity.xml")).Store(result.SecuritySettings);
				}
				if (result.Phrases != null)
				{
					new CSettingsLoaderT<PhrasesSettings>(Path.Combine(strTempDirPath, "PhrasesDatabase.xml")).Store(new PhrasesSettings(result.Phrases));
				}
				if (result.AdvancedSettings != null)
				{
					new CSettingsLoaderT<AdvancedSettings>(Path.Combine(strTempDirPath, "AdvancedSettings.xml")).Store(result.AdvancedSettings);
				}
				if (result.SentItemsUpdaterSettings != null)
				{
					new CSettingsLoaderT<SentItemsUpdaterSettings>(Path.Combine(strTempDirPath, "ExchangeRulesSentItemsUpdate.xml")).Store(result.SentItemsUpdaterSettings);
				}
				ExportedSettings exportedSettings = new Converter().CollectExportedSettingsFromFolder(strTempDirPath, new ConversionLogWrapper(m_log));
				// A failure deleting the folder must not lose the collected settings, so both
				// paths return them.
				try
				{
					Directory.Delete(strTempDirPath, recursive: true);
					return exportedSettings;
				}
				catch (Exception)
				{
					return exportedSettings;
				}
			}
			catch (Exception ex)
			{
				m_trace.Add(new CConversionTraceItem("Converting to the newest version", "Error while converting settings to the newest version.\n\n" + ex.Message, EnumConversionResultState.Error));
				m_log.LogException(ex);
				try
				{
					Directory.Delete(strTempDirPath, recursive: true);
				}
				catch (Exception)
				{
				}
				return null;
			}
		}
	}
}

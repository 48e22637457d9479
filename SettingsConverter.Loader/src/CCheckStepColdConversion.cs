/*
 * A check step that runs a full conversion of the chosen settings file without uploading anything,
 * to see whether the file converts. Errors recorded in the executor's trace turn into a Warning
 * whose exception carries the first error item's comment. Only an exception escaping Proceed gives
 * Failure.
 */
using System;
using System.Linq;
using C2Common.LogFile;
using SettingsConverter.Common;
using SettingsConverter.Loader.Properties;

namespace SettingsConverter.Loader
{
	internal class CCheckStepColdConversion : ICheckStep
	{
		private CSettingsConversion m_settings;

		private IC2LogFile2 m_log;

		private CConverterProvider m_converterProvider = new CConverterProvider();

		public string Name
		{
			get
			{
				return Resources.IDS_CHECK_STEP_COLD_CONVERSION;
			}
		}

		public EnumStepResult Result { get; set; }

		public Exception ThrownException { get; private set; }

		public CCheckStepColdConversion(CSettingsConversion settings, IC2LogFile2 log)
		{
			m_settings = settings;
			m_log = log;
		}

		public void Perform()
		{
			try
			{
				CConversionExecutor conversionExecutor = new CConversionExecutor(m_converterProvider, m_log);
				// Makes Proceed return right after building the exported settings, so no service
				// is contacted.
				conversionExecutor.DontUpload = true;
				conversionExecutor.Proceed(m_settings.SettingsFilePath);
				// Proceed catches its own failures and records them as trace errors, so even a
				// missing file ends here as Warning rather than Failure.
				Result = ((!conversionExecutor.Trace.ErrorsOccured) ? EnumStepResult.Success : EnumStepResult.Warning);
				if (conversionExecutor.Trace.ErrorsOccured)
				{
					CConversionTraceItem cConversionTraceItem = conversionExecutor.Trace.FirstOrDefault((CConversionTraceItem item) => item.Result == EnumConversionResultState.Error);
					// An error without a matching trace item still yields an exception, with an
					// empty message.
					string strMessage = (cConversionTraceItem != null) ? cConversionTraceItem.Comment : string.Empty;
					ThrownException = new Exception(strMessage);
				}
			}
			catch (Exception ex)
			{
				ThrownException = ex;
				Result = EnumStepResult.Failure;
			}
		}
	}
}

/*
 * Holds the known settings and phrases converters and picks the one for a given file. Each lookup
 * asks the converters in list order whether they can convert the path. It returns the first that
 * says yes, or null when none does.
 */
using System.Collections.Generic;
using SettingsConverter.Common;
using SettingsConverter.ExchangeRules1;
using SettingsConverter.ExchangeRules2;
using SettingsConverter.ExchangeRulesPro1;

namespace SettingsConverter.Loader
{
	public class CConverterProvider
	{
		private List<IPhrasesConverter> m_phrasesConverters = new List<IPhrasesConverter>();

		private List<ISettingsConverter> m_settingsConverters = new List<ISettingsConverter>();

		public CConverterProvider()
		{
			// List order is the priority. When two converters would accept the same file, the one
			// added earlier is returned, so reordering these lines can change which converter
			// handles a file.
			m_settingsConverters.Add(new CSettingsConverterExchangeRulesPro1());
			m_settingsConverters.Add(new CSettingsConverterExchangeRules2());
			m_settingsConverters.Add(new CSettingsConverterExchangeRules1());
			m_settingsConverters.Add(new CSettingsConverterExchangeRulesPro1Erd());
			m_phrasesConverters.Add(new CPhrasesConverterExchangeRulesPro1());
			m_phrasesConverters.Add(new CPhrasesConverterExchangeRulesPro1Erd());
		}

		public IPhrasesConverter GetPhrasesConverter(string strDatFilePath)
		{
			foreach (IPhrasesConverter phrasesConverter in m_phrasesConverters)
			{
				if (phrasesConverter.CanConvert(strDatFilePath))
				{
					return phrasesConverter;
				}
			}
			return null;
		}

		public ISettingsConverter GetSettingsConverter(string strDatFilePath)
		{
			foreach (ISettingsConverter settingsConverter in m_settingsConverters)
			{
				if (settingsConverter.CanConvert(strDatFilePath))
				{
					return settingsConverter;
				}
			}
			return null;
		}
	}
}

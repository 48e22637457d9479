/*
 * Installer custom actions that move settings from an older installation's config file into the
 * new XML config, and that open the uninstall or help URL held in session properties. Migration
 * stops early when there is no old install path, when the new config file already exists, or when
 * the old file has no applicationSettings group. Otherwise it collects each setting's text by
 * name, copies that text onto the matching Config properties by reflection, and stores the result.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Xml;
using Agent;
using EVVEREL.Interop;
using EVVEREL.Serializers;
using WixToolset.Dtf.WindowsInstaller;

namespace ExchangeRulesCA
{
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult RewriteAppConfig(Session session)
        {
            try
            {
                string strInstallationFolder = session["OLDINSTALLATIONPATH"];
                session.Log(string.Format("OLDINSTALLATIONPATH={0}", strInstallationFolder));
                // Without a previous installation path there is nothing to migrate, so the
                // remaining actions are skipped rather than failed.
                if (string.IsNullOrEmpty(strInstallationFolder))
                {
                    session.Log("CalneLia Exchange Rules Service not found.");
                    return ActionResult.SkipRemainingActions;
                }

                // OpenExeConfiguration reads the .config file that sits beside the given
                // executable path, so the path must name the agent DLL and not its folder.
                strInstallationFolder = Path.Combine(strInstallationFolder, "CalneLia.ER.Agent.dll");

                if (session != null)
                    session.Log("Begin RewriteAppConfig action");

                string strPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"CalneLia Exchange Rules\Config\Agent.xml");
                // An existing new-format file is never overwritten with old values.
                if (File.Exists(strPath))//new config exists
                    return ActionResult.Success;
            
                ConfigurationSectionGroup appSettingsGroup = ConfigurationManager.OpenExeConfiguration(strInstallationFolder).SectionGroups["applicationSettings"];
                if (appSettingsGroup == null)//empty section
                    return ActionResult.Success;

                ClientSettingsSection appSettingsSection = appSettingsGroup.Sections["Agent.Properties.Settings"] as ClientSettingsSection;
                Dictionary<string, object> values = new Dictionary<string, object>();

                // Settings with no value element or no value XML are skipped. A name that appears
                // twice makes Add throw, and the catch turns that into NotExecuted.
                foreach (SettingElement appSetting in appSettingsSection.Settings)
                {
                    SettingValueElement settingValue = appSetting.Value;
                    if (settingValue == null) continue;

                    XmlNode valueNode = settingValue.ValueXml;
                    if (valueNode == null) continue;

                    values.Add(appSetting.Name, valueNode.InnerText);
                }

                var loader = new SettingsLoaderT<Config>();

                Config settings = loader.Load(strPath, false);
                // The old values override the matching properties of the loaded Config before it
                // is written back.
                RewriteOldConfig(settings, values);
                loader.Store("CalneLia Exchange Rules\\Config\\Agent.xml", settings);

                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the action then reports NotExecuted
                // rather than Failure.
                session.Log(ex.Message);
            }

            return ActionResult.NotExecuted;
        }

        [CustomAction]
        public static ActionResult UninstallHyperLinkNavigator(Session session)
        {
            return HyperLinkNavigator(session["UNINSTALLURL"], session);
        }

        [CustomAction]
        public static ActionResult HelplHyperLinkNavigator(Session session)
        {
            return HyperLinkNavigator(session["HELPURL"], session);
        }

        /// <summary>
        /// Shared by both link actions; any error while opening the URL is logged and reported as
        /// NotExecuted.
        /// </summary>
        private static ActionResult HyperLinkNavigator(string strUrl, Session session)
        {
            try
            {
                HyperlinkNavigator.Open(strUrl);
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                session.Log(ex.Message);
            }

            return ActionResult.NotExecuted;
        }

        /// <summary>
        /// Old setting names must equal public Config property names exactly, and names with no
        /// match are ignored. Values arrive as strings and are converted only for bool, long and
        /// int properties; every other property type receives the string unchanged.
        /// </summary>
        private static void RewriteOldConfig(Config config, Dictionary<string, object> oldValues)
        {
            foreach (PropertyInfo propInfo in config.GetType().GetProperties())
                if (oldValues.ContainsKey(propInfo.Name))
                {
                    object value = oldValues[propInfo.Name]; 
                    
                    // Text such as "True" or "false" becomes a bool, while text that does not
                    // parse stays a string.
                    if (propInfo.PropertyType == typeof(Boolean))
                    {
                        bool valueAsBool = false;
                        if (Boolean.TryParse(value as string, out valueAsBool))
                            value = valueAsBool;
                    }

                    // TryParse leaves its out value at 0 on failure, so "abc" ends as 0L and "300"
                    // ends as 300L.
                    if (propInfo.PropertyType == typeof(long))
                    {
                        long longNumber = 0;

                        if (!long.TryParse(value as string, out longNumber))
                            value = 0L;

                        value = longNumber;
                    }

                    // The same rule applies to int properties: "25" gives 25, while empty or
                    // non-numeric text gives 0.
                    if (propInfo.PropertyType == typeof(int))
                    {
                        int intNumber = 0;

                        if (!int.TryParse(value as string, out intNumber))
                            value = 0;

                        value = intNumber;
                    }

                    propInfo.SetValue(config, value, null);
               }
        }

        /// <summary>
        /// Looks up one setting by name and converts its inner text with Convert.ChangeType. It
        /// returns default(T) when the setting, its value or its value XML is missing; for example,
        /// "42" with T as int gives 42.
        /// </summary>
        protected T GetValue<T>(string strName, ClientSettingsSection appSettingsSection)
        {
            SettingElement appSetting = appSettingsSection.Settings.Get(strName);
            if (appSetting == null) return default(T);

            SettingValueElement settingValue = appSetting.Value;
            if (settingValue == null) return default(T);

            XmlNode valueNode = settingValue.ValueXml;
            if (valueNode == null) return default(T);

            return (T)Convert.ChangeType(valueNode.InnerText, typeof(T));
        }
    }
}

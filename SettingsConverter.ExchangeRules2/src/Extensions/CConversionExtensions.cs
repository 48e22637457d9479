/*
 * Extension methods that map the server security configuration onto Legacy26 security types. Data
 * flows from CConfiguration to its allowed-users container, then to each descriptor, which is
 * dispatched by runtime type to the user, external-user or group converter, and finally to that
 * descriptor's access-rights container. At every level, a null input gives a null output.
 * Directory users and groups are bound through an LDAP DirectoryEntry, and any failure there
 * returns null, which the list converter records as a Warning before skipping the entry.
 */
using Legacy26 = Legacy.Version26;
using SettingsConverter.Common;
using System.DirectoryServices;
using server = ER.Settings.Server.Lib;
using shared = ER.Shared.Settings;
using SettingsConverter.ExchangeRules1.Extensions;

namespace SettingsConverter.ExchangeRules2.Extensions
{
	static class CConversionExtensions
	{
		public static Legacy26.Security.RulesSecuritySettings Convert(this server.CConfiguration old, CConversionTrace trace)
		{
			if (old == null)
				return null;

			// Security is switched on only when the stored allowed-users container is not empty.
			return new Legacy26.Security.RulesSecuritySettings
			{
				SecurityEnabled = old.AllowedUsers.IsEmpty() == false,
				AllowedUsers = old.AllowedUsers.Convert(trace)
			};
		}

		public static Legacy26.Security.SecurityDescList Convert(this server.CAllowedUsersContainer old, CConversionTrace trace)
		{
			if (old == null)
				return null;

			var securityList = new Legacy26.Security.SecurityDescList();
			foreach (server.ISecurityDesc securDesk in old)
			{
				// Only the user and group converters return null for a non-null descriptor, and
				// they do so when the directory binding fails.
				var securDeskOld = securDesk.Convert();
				// A user or group the directory does not know is left out, and said so.
				if (securDeskOld == null)
				{
					trace.Add(new CConversionTraceItem(securDesk.ToString(), "Not found in the directory; its access rights were not converted", EnumConversionResultState.Warning));
					continue;
				}

				securityList.Add(securDeskOld);
			}

			return securityList; 
		}

		public static Legacy26.Security.ISecurityDesc Convert(this server.ISecurityDesc old)
		{
			if (old == null)
				return null;

			// A descriptor of any other type throws NotSupportedException. The list loop does not
			// catch it, so it ends the whole security conversion.
			if (old is server.CSecurityDescUser)
				return (old as server.CSecurityDescUser).Convert();

			if (old is server.CSecurityDescExternalUser)
				return (old as server.CSecurityDescExternalUser).Convert();

			if (old is server.CSecurityDescGroup)
				return (old as server.CSecurityDescGroup).Convert();

			throw new System.NotSupportedException();
		}

		public static Legacy26.Security.SecurityDescUser Convert(this server.CSecurityDescUser old)
		{
			if (old == null)
				return null;

			try
			{
				var distingName = old.DistinguishedName.Convert().Value;
				return new Legacy26.Security.SecurityDescUser(
					new DirectoryEntry(string.Format("LDAP://{0}", distingName)))
				{
					Rights = old.AdvancedRights.Convert()
				};
			}
			catch (System.Exception )
			{
			}

			return null;
		}

		public static Legacy26.Security.SecurityDescExternalUser Convert(this server.CSecurityDescExternalUser old)
		{
			if (old == null)
				return null;

			// External users carry their name and password directly and are never looked up in the
			// directory, so they are not dropped.
			return new Legacy26.Security.SecurityDescExternalUser(old.UserName, old.UserPassword) 
			{
				Rights = old.AdvancedRights.Convert()
			};
		}

		public static Legacy26.Security.SecurityDescGroup Convert(this server.CSecurityDescGroup old)
		{
			if (old == null)
				return null;

			try
			{
				var distingName = old.DistinguishedName.Convert().Value;
				return new Legacy26.Security.SecurityDescGroup(
					new DirectoryEntry(string.Format("LDAP://{0}", distingName)))
				{
					Rights = old.AdvancedRights.Convert()
				};
			}
			catch (System.Exception)
			{
			}

			return null;
		}

		public static Legacy26.Security.UserAccessRights Convert(this server.CRuleAccessRightsContainer old)
		{
			if (old == null)
				return null;

			var rules = new Legacy26.Security.UserAccessRights();

			//новые права для старых правил доступны всегда
			rules.CanManageSecurity = true;

			// The rights dictionary is read from the private field m_data by reflection. If that
			// field is missing or has another type, the whole rights object becomes null.
			var dicField = SettingsConverter.Common.ReflectionExtensions.CReflections.GetFieldValue(old, "m_data")
			  as System.Collections.Generic.Dictionary<string, ER.Settings.Server.Lib.CRuleAccessRights>;
			if (dicField == null) return null;

			foreach (var pair in dicField)
			{
				string ruleId = pair.Key;
				var ruleValue = pair.Value;

				// Null entries are skipped. Every other entry becomes explicit per-rule rights
				// keyed by the rule id, with Inherit set to false.
				if (ruleValue == null)
					continue;

				rules.CustomRulesRights.Add(new Legacy26.Security.RuleAccessRights(ruleId)
				{
					CanDelete = ruleValue.CanDelete,
					CanEdit = ruleValue.CanEdit,
					Visible = ruleValue.Visible,
					Inherit = false,
				});
			}

			return rules;
		}
	}
}

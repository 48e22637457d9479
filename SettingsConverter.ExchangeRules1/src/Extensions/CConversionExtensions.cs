/*
 * Extension methods that map objects of the older rules library onto their equivalents in the
 * newer settings and directory types. The IUserFilter overload dispatches on the concrete filter
 * class to one overload per filter kind. Each of those copies the person type and converts nested
 * values, such as distinguished names, address lists and property criteria, through further
 * overloads here. Most overloads return null for null input. The enum mappings and unsupported
 * kinds throw instead, which the rule converter records as a failed rule.
 */
using C2Common;
using C2Common.AD;
using C2Common.LogFile;
using ER.Shared.Common;
using ER.Shared.Settings;
using ER.Shared.Settings.Conditions.UserFilters;
using ExchangeRulesLib;
using ER.Shared.AD;
using Legacy.Version29.SentItemsUpdate;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using ER.Shared.Settings.Filters;
using Settings.Advanced;

namespace SettingsConverter.ExchangeRules1.Extensions
{
	public static class CConversionExtensions
	{
		/// <summary>
		/// Debug and Info map to themselves; any other level throws ArgumentException.
		/// </summary>
		public static EnumC2LogFileLevel Convert(this EnumC2LogFileLevel old)
		{
			switch (old)
			{
				case EnumC2LogFileLevel.Debug:
					return EnumC2LogFileLevel.Debug;
				case EnumC2LogFileLevel.Info:
					return EnumC2LogFileLevel.Info;
				default:
					throw new ArgumentException("Not supported enum value");
			}
		}

		public static SentItemsUpdaterSettings Convert(this CSettingsSentItemsUpdater old)
		{
			if (old == null)
				return null;

			return new SentItemsUpdaterSettings()
			{
				ServiceActive = old.Activated,
				ReplaceOutlookCopy = old.ReplaceOutlookCopyOfMessage,
				CreateAllCopies = old.SaveAllCopiesOfMessage
			};
		}

		public static AdvancedSettings Convert(this CSettingsAdvanced old)
		{
			if (old == null)
				return null;

			return new AdvancedSettings()
			{
				SplitMessages = old.SplitMessages
			};
		}

		/// <summary>
		/// Tests each known filter class in turn and calls its typed overload; an object matching
		/// none of them throws NotImplementedException.
		/// </summary>
		public static Filter Convert(this IUserFilter old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			if (old is CUserFilterAdGroup)
				return (old as CUserFilterAdGroup).Convert(personType);

			if (old is CUserFilterAdProperty)
				return (old as CUserFilterAdProperty).Convert(personType);

			if (old is CUserFilterAdUser)
				return (old as CUserFilterAdUser).Convert(personType);

			if (old is CUserFilterExternalUser)
				return (old as CUserFilterExternalUser).Convert(personType);

			if (old is CUserFilterInternalUser)
				return (old as CUserFilterInternalUser).Convert(personType);

			if (old is CUserFilterOrganizationalUnit)
				return (old as CUserFilterOrganizationalUnit).Convert(personType);

			if (old is CUserFilterSmtpAddress)
				return (old as CUserFilterSmtpAddress).Convert(personType);

			throw new NotImplementedException();
		}

		/// <summary>
		/// The group's distinguished name goes through the ADDistinguishedName overload below, so a
		/// null name stays null.
		/// </summary>
		public static FilterUserIsMemberOfGroup Convert(this CUserFilterAdGroup old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			return new FilterUserIsMemberOfGroup()
			{
				PersonType = personType,
				DistinguishedName = old.GroupDistinguishedName.Convert(),
			};
		}

		public static FilterUserAdProperty Convert(this CUserFilterAdProperty old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			var filter = new FilterUserAdProperty()
			{
				PersonType = personType,
			};

			// Zero converted criteria leave the filter without a criterion, and exactly one is
			// stored as its Criterion. Two or more throw, since the filter has a single Criterion
			// property.
			var converted = old.Criteria.Convert();

			if (converted == null || converted.Count == 0)
				return filter;

			if (converted.Count == 1)
			{
				filter.Criterion = converted[0];
			}
			else
				throw new ArgumentException("Multiple criteria not supported in FilterUserAdProperty");

			return filter;
		}

		public static FilterUserIsAdUser Convert(this CUserFilterAdUser old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			return new FilterUserIsAdUser()
			{
				PersonType = personType,
				DistinguishedName = old.DistinguishedName.Convert(),
			};
		}

		public static FilterUserExternal Convert(this CUserFilterExternalUser old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			return new FilterUserExternal()
			{
				PersonType = personType,
			};
		}

		public static FilterUserInternal Convert(this CUserFilterInternalUser old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			return new FilterUserInternal()
			{
				PersonType = personType,
			};
		}

		public static FilterUserOrganizationalUnit Convert(this CUserFilterOrganizationalUnit old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			return new FilterUserOrganizationalUnit()
			{
				PersonType = personType,
				DistinguishedName = old.DistinguishedName.Convert(),
			};
		}

		public static FilterUserSmtpAddress Convert(this CUserFilterSmtpAddress old, EnumPersonType personType)
		{
			if (old == null)
				return null;

			// UseMainAddressOnly is copied as is; the address list becomes a plain string array,
			// or null when the old list is null.
			return new FilterUserSmtpAddress()
			{
				PersonType = personType,
				Addresses = old.Addresses.Convert(),
				UseMainAddressOnly = old.UseMainAddressOnly,
			};
		}

		/// <summary>
		/// Copies the addresses into a new array in enumeration order; an empty vector gives an
		/// empty array.
		/// </summary>
		public static string[] Convert(this CAddressVector old)
		{
			if (old == null)
				return null;

			List<string> result = new List<string>();

			foreach (string value in old)
			{
				result.Add(value);
			}

			return result.ToArray();
		}

		public static CDistinguishedName Convert(this ADDistinguishedName old)
		{
			if (old == null)
				return null;

			return new CDistinguishedName(old.Value());
		}

		/// <summary>
		/// Converts each criterion in enumeration order, then copies the AndCondition flag. A
		/// criterion with an unsupported comparison or value type makes the whole call throw.
		/// </summary>
		public static C2Common.AD.ADPropertyCompareCriteria Convert(this ER.Shared.AD.ADPropertyCompareCriteria old)
		{
			if (old == null)
				return null;

			C2Common.AD.ADPropertyCompareCriteria result = new C2Common.AD.ADPropertyCompareCriteria();

			foreach(var criterion in old)
			{
				result.Add(criterion.Convert());
			}

			result.AndCondition = old.AndCondition;

			return result;
		}

		public static C2Common.AD.ADPropertyCompareCriterion Convert(this ER.Shared.AD.ADPropertyCompareCriterion old)
		{
			if (old == null)
				return null;

			return new C2Common.AD.ADPropertyCompareCriterion()
			{
				ComparsionType = old.ComparsionType.Convert(),
				PropertyName = old.PropertyName.Convert(),
				PropertyValue = old.PropertyValue.Convert(),
			};
		}

		/// <summary>
		/// IsExist and IsNotExist map one to one, while both HasValues and ceqEquals become
		/// HasValues; any other value throws ArgumentException.
		/// </summary>
		public static C2Common.AD.EnumComparsionType Convert(this ER.Shared.AD.EnumComparsionType old)
		{
			switch (old)
			{
				case ER.Shared.AD.EnumComparsionType.IsExist:
					return C2Common.AD.EnumComparsionType.IsExist;
				case ER.Shared.AD.EnumComparsionType.IsNotExist:
					return C2Common.AD.EnumComparsionType.IsNotExist;
				case ER.Shared.AD.EnumComparsionType.HasValues:
				case ER.Shared.AD.EnumComparsionType.ceqEquals:
					return C2Common.AD.EnumComparsionType.HasValues;
				default:
					throw new ArgumentException("Not supported enum value");
			}
		}

		/// <summary>
		/// Only string values are supported; any other type, and a null value too, fails the type
		/// test and throws NotImplementedException.
		/// </summary>
		public static C2Common.AD.IADValue Convert(this ER.Shared.AD.IADValue old)
		{
			if (old is ER.Shared.AD.ADValueString)
			{
				// The strings are copied so the new value shares no storage with the old one.
				var stringCollection = old as ER.Shared.AD.ADValueString;
				string[] arrayofstrings = new string[stringCollection.Count];
				stringCollection.CopyTo(arrayofstrings, 0);

				return new C2Common.AD.ADValueString(arrayofstrings);
			}

			throw new NotImplementedException("Not supported IADValue");
		}

		public static C2Common.AD.ADPropertyName Convert(this ER.Shared.AD.ADPropertyName old)
		{
			if (old == null)
				return null;

			// Both the LDAP name and the display name are carried over to the new property name.
			return new C2Common.AD.ADPropertyName(old.LdapName, old.DisplayName);
		}
	}
}

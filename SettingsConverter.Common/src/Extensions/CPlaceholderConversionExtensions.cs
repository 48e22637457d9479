using System;
using System.Linq;
using System.Reflection;
using ER.Shared.Common;
using ER.Shared.Placeholders;

namespace SettingsConverter.Common.Extensions
{
    public static class CPlaceholderConversionExtensions
    {
        /// <summary>
        /// The current-format placeholder standing for one of the first placeholder library
        /// (CPlaceholderCounter becomes PlaceholderCounter), with the settings the two share by
        /// name; a constructor's text argument gets the old display name. A placeholder without a
        /// current counterpart throws.
        /// </summary>
        public static PlaceholderBase Convert(this IPlaceholderDesc old)
        {
            Type oldType = old.GetType();
            Type type = typeof(PlaceholderBase).Assembly.GetType("ER.Shared.Placeholders." + oldType.Name.Substring(1));
            if (type == null || !typeof(PlaceholderBase).IsAssignableFrom(type))
                throw new NotSupportedException(string.Format("Placeholder '{0}' has no counterpart in the current format", old.DisplayName));

            ConstructorInfo constructor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).First();
            object[] arguments = constructor.GetParameters().Select(p => p.ParameterType == typeof(string) ? old.DisplayName : null).ToArray();
            PlaceholderBase result = (PlaceholderBase)constructor.Invoke(arguments);

            foreach (PropertyInfo target in type.GetProperties().Where(p => p.GetSetMethod() != null))
            {
                PropertyInfo source = oldType.GetProperty(target.Name);
                object value = source == null || source.GetGetMethod() == null ? null : source.GetValue(old, null);
                if (value is Enum && target.PropertyType.IsEnum)
                    value = Enum.Parse(target.PropertyType, value.ToString());
                if (target.PropertyType.IsInstanceOfType(value))
                    target.SetValue(result, value, null);
            }
            return result;
        }
    }
}

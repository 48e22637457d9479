using System;
using System.Reflection;

namespace C2Common.EnumExtensions
{
    /// <summary>
    /// The text shown for an enum member.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string strDescription)
        {
            Description = strDescription;
        }

        public string Description { get; private set; }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The member's EnumDescription text, or its name when it has none.
        /// </summary>
        public static string ToDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            EnumDescriptionAttribute attribute = (field != null) ? field.GetCustomAttribute<EnumDescriptionAttribute>() : null;
            return (attribute != null) ? attribute.Description : value.ToString();
        }

        /// <summary>
        /// The member whose description equals the text, or the default when none does.
        /// </summary>
        public static TEnum FromDescription<TEnum>(TEnum defaultValue, string strDescription, bool bIgnoreCase) where TEnum : struct
        {
            foreach (Enum value in Enum.GetValues(typeof(TEnum)))
            {
                if (string.Compare(value.ToDescription(), strDescription, bIgnoreCase) == 0)
                {
                    return (TEnum)(object)value;
                }
            }

            return defaultValue;
        }
    }
}

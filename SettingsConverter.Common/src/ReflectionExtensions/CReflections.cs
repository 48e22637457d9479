using System.Reflection;

namespace SettingsConverter.Common.ReflectionExtensions
{
    public static class CReflections
    {
        /// <summary>
        /// The value of an instance field, private ones included, declared by the object's class
        /// or one of its bases; null when there is none of that name.
        /// </summary>
        public static object GetFieldValue(object obj, string strFieldName)
        {
            for (System.Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(strFieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    return field.GetValue(obj);
            }
            return null;
        }
    }
}

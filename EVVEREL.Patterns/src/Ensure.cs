/*
 * Argument guards: a null value throws ArgumentNullException, and an empty or blank string throws
 * ArgumentException. Both carry the parameter's name.
 */
using System;

namespace EVVEREL.Patterns
{
    /// <summary>
    /// Argument guards that throw when a parameter is missing.
    /// </summary>
    public static class Ensure
    {
        public static void ParamNotNull(object value, string strParamName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(strParamName);
            }
        }

        public static void ParamNotNullOrEmpty(string value, string strParamName)
        {
            // The null check comes first, so null gets ArgumentNullException rather than the
            // empty-string case.
            ParamNotNull(value, strParamName);
            if (value.Length == 0)
            {
                throw new ArgumentException("The value must not be empty.", strParamName);
            }
        }

        public static void ParamNotNullOrWhitespace(string value, string strParamName)
        {
            ParamNotNull(value, strParamName);
            // This catches "" and strings made only of white space, such as " \t".
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("The value must not be empty or white space.", strParamName);
            }
        }
    }
}

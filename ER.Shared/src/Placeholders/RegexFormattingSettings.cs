using System.Runtime.Serialization;

namespace ER.Shared.Placeholders
{
    /// <summary>
    /// Regular-expression formatting a placeholder's value gets.
    /// </summary>
    [DataContract(Namespace = "http://www.calnelia.com")]
    public class RegexFormattingSettings
    {
        public RegexFormattingSettings Clone()
        {
            return (RegexFormattingSettings)MemberwiseClone();
        }
    }
}

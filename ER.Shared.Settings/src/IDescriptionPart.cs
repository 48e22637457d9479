namespace ER.Shared.Settings
{
    /// <summary>
    /// One piece of an editor description. Children can nest further parts under this one.
    /// </summary>
    public interface IDescriptionPart
    {
        string Value
        {
            get;
        }

        CDescription Children
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Leading text part. Children start null until set.
    /// </summary>
    public class CDescriptionPartLeadingText: IDescriptionPart
    {
        private string m_strValue;

        private CDescription m_children;

        /// <summary>
        /// A constructor
        /// </summary>
        /// <param name="strValue">the leading text of this description part</param>
        public CDescriptionPartLeadingText(string strValue)
        {
            m_strValue = strValue;
        }

        /// <summary>
        /// Implement the IDescriptionPart interface
        /// </summary>
        public string Value
        {
            get { return m_strValue; }
        }

        /// <summary>
        /// Implement the IDescriptionPart interface
        /// </summary>
        public CDescription Children
        {
            get { return m_children; }
            set { m_children = value; }
        }
    }
}

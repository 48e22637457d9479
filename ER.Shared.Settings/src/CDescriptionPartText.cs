namespace ER.Shared.Settings
{
    /// <summary>
    /// Plain, non-clickable text part of a description. Children stay null unless a caller sets
    /// them.
    /// </summary>
    public class CDescriptionPartText: IDescriptionPart
    {
        private string m_strValue;
      
        private CDescription m_children;

        /// <summary>
        /// A constructor
        /// </summary>
        /// <param name="strValue">the text of this description part</param>
        public CDescriptionPartText(string strValue)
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

namespace ER.Shared.Settings
{
    /// <summary>
    /// Clickable part of a description. Source holds the object that built it, so the editor can
    /// route the click back to that object.
    /// </summary>
    public class CDescriptionPartLink: IDescriptionPart
    {
        private string m_strValue;
        /// <summary>
        /// Source can be null if the caller passes null. Nothing checks it.
        /// </summary>
        private object m_source = null;
        private CDescription m_children;

        /// <summary>
        /// A constructor
        /// </summary>
        /// <param name="strValue">the text of the link</param>
        /// <param name="source">a source which produces this description</param>
        public CDescriptionPartLink(string strValue, object source)
        {
            m_strValue = strValue;
            m_source = source;      
        }

        /// <summary>
        /// provide a source which produces this description.
        /// </summary>
        public object Source
        {
            get { return m_source; }            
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

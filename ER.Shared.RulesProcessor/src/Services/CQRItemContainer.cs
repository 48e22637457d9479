/*
 * Serializable record of a text, an image path and a creation time.
 */
using System;

namespace ER.Shared.RulesProcessor.Services
{
    [Serializable]
    public class CQRItemContainer
    {
        private string m_text;
        private string m_imagePath;
        /// <summary>
        /// Defaults to local time when the object is constructed.
        /// </summary>
        private DateTime m_creationTime = DateTime.Now;

        public string Text { get { return m_text; } set { m_text = value; } }
        public string ImagePath { get { return m_imagePath; } set { m_imagePath = value; } }
        public DateTime CreationTime { get { return m_creationTime; } set { m_creationTime  = value; } }
    }
}

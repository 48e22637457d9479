using System.Text;

namespace C2TextProcessingEx
{
    /// <summary>
    /// A placeholder found in the text of an RTF document as {C2Field/blob}, {C2RTOpen/blob} or
    /// {C2RTClose/blob}. Its value, once set, replaces it on CRtfProcessorEx.ReplacePlaceholders.
    /// </summary>
    public class CRtfPlaceholderEx
    {
        private string m_strBlob;

        internal CRtfPlaceholderEx(int iStart, int iLength, string strBlob)
        {
            Start = iStart;
            Length = iLength;
            m_strBlob = strBlob;
        }

        /// <summary>Position of the placeholder in the document's text.</summary>
        internal int Start { get; private set; }

        internal int Length { get; private set; }

        /// <summary>The RTF that replaces the placeholder; null when no value was set.</summary>
        internal string ValueRtf { get; private set; }

        /// <summary>
        /// The blob (the Base64 text of the serialized placeholder) as hex, two digits per character.
        /// </summary>
        public string GetSerializedData()
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in m_strBlob)
            {
                sb.Append(((int)ch).ToString("X2"));
            }
            return sb.ToString();
        }

        public void SetPlaceholderValuePureText(string strValue)
        {
            ValueRtf = CRtfProcessorEx.EscapeText(strValue);
        }

        public void SetPlaceholderValueLink(string strUrl, string strText)
        {
            ValueRtf = "{\\field{\\*\\fldinst HYPERLINK \"" + CRtfProcessorEx.EscapeText(strUrl) + "\"}{\\fldrslt{\\ul "
                + CRtfProcessorEx.EscapeText(strText) + "}}}";
        }

        /// <param name="iWidth">Width in pixels.</param>
        /// <param name="iHeight">Height in pixels.</param>
        /// <param name="strHexData">The image file (PNG or JPEG) as hex.</param>
        public void SetPlaceholderValueImage(int iWidth, int iHeight, string strHexData)
        {
            string strBlip = strHexData.StartsWith("FFD8", System.StringComparison.OrdinalIgnoreCase) ? "\\jpegblip" : "\\pngblip";
            ValueRtf = string.Format("{{\\pict{0}\\picw{1}\\pich{2}\\picwgoal{3}\\pichgoal{4} {5}}}",
                strBlip, iWidth, iHeight, iWidth * 15, iHeight * 15, strHexData);
        }
    }
}

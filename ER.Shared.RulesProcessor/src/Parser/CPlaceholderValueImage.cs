/*
 * Placeholder value that carries an image file path, fixed at construction and read-only;
 * CRtfProcessor loads the image from this path.
 */
namespace ER.Shared.RulesProcessor.Parser
{
	public class
	CPlaceholderValueImage : IPlaceholderValue
	{
		public CPlaceholderValueImage(string strFilePath) {
			m_strFilePath = strFilePath;
		}
		
		public string
		FilePath {
			get {
				return m_strFilePath;
			}
		}
		
		
		private string m_strFilePath     = "";
	}
}

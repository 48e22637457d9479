/*
 * Plain data record for a text span: a start index, a Lenght and the text itself.
 */
namespace ER.Shared.RulesProcessor.Text
{
    /*********************************************/
    public class CTextFragmentDesc
    {
    	public int StartIndex { get; set; }
    	public int Lenght { get; set; }
    	public string Text { get; set; }
    }
}

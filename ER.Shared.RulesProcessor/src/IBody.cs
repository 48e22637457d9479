/*
 * Message body of a given encoding and format, read and rewritten through streams.
 */
using System.IO;
using System.Text;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor
{
    public interface IBody
    {
        Encoding EncodingFormat { get; }
        EnumMailFormat Format { get; }
        Stream GetContentReadStream();
        Stream GetContentWriteStream(string strCharset);
    }
}

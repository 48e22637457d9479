/*
 * Reads and writes a message body as a string. For RTF the code page declared in the RTF text
 * decides the encoding; plain text is written as UTF-8; other formats use the body's own encoding.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ER.Shared.RulesProcessor.Utils;
using ER.Shared.Common;

namespace ER.Shared.RulesProcessor.Utils
{
    public class CMessageBody
    {
        public static string MessageBodyRead(IMessage message)
        {
            IBody body = message.Body;
            Encoding encode = body.EncodingFormat;
            string strBody = string.Empty;
            using (Stream stream = body.GetContentReadStream())
            {
                using (StreamReader reader = new StreamReader(stream, encode))
                {
                    strBody = reader.ReadToEnd();
                }
            }
            
            // The first read used the body's encoding. If the RTF declares an ANSI code page, the
            // stream is read again with that code page so that non-ASCII characters decode the way
            // the RTF states.
            if (body.Format == EnumMailFormat.RTF)
            {
                int nCodePage = ExtractCodepage(strBody);
                if (nCodePage != 0)
                {
                    encode = Encoding.GetEncoding(nCodePage);
                    using (Stream stream = body.GetContentReadStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, encode))
                        {
                            strBody = reader.ReadToEnd();
                        }
                    }
                }
            }
            return strBody;
        }

        public static void MessageBodyWrite(IMessage message, string strNewBody)
        {
            IBody body = message.Body;
            Encoding encode = body.EncodingFormat;

            string strEncodingForContent = body.EncodingFormat.BodyName;
            // For RTF, the code page comes from the new text itself and no charset is passed for
            // the content. Plain text is always re-encoded as UTF-8 and labelled with that
            // charset.
            if (body.Format == EnumMailFormat.RTF)
            {
                
                int nCodePage = ExtractCodepage(strNewBody);
                if (nCodePage != 0)
                {
                    encode = Encoding.GetEncoding(nCodePage);
                }
                strEncodingForContent = string.Empty;
            }
            else if (body.Format == EnumMailFormat.PlainText)
            {
                encode = Encoding.UTF8;
                strEncodingForContent = Encoding.UTF8.BodyName;
            }

            using (Stream writeStream = body.GetContentWriteStream(strEncodingForContent))
            {

                byte[] bytes = encode.GetBytes(strNewBody);
                writeStream.Write(bytes, 0, bytes.Length);
            }
        }

        private static int ExtractCodepage(string strRTF)
        {
            // Takes the digits between \ansicpg and the next backslash. Example:
            // "{\rtf1\ansi\ansicpg1252\deff0" gives 1252. With no match the result is 0, and
            // callers read 0 as "keep the current encoding".
            Match m = Regex.Match(strRTF, @"\\ansicpg(?<codepage>\d*?)\\");
            if (m.Success)
            {
                return int.Parse(m.Groups["codepage"].Value);
            }
            return 0;
        }
    }
}

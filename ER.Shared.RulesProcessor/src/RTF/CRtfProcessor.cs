/*
 * Wraps the native CRtfProcessorEx engine to read, edit and fill placeholders in RTF documents.
 * PutRTF must come first: it picks an encoding from the document's \ansicpg code page, or keeps
 * the current one, turns the string into bytes and creates the native processor. Until then, the
 * read and edit methods return empty or do nothing, but ReplacePlaceHolders has no such check and
 * requires PutRTF. ReplacePlaceHolders decodes each native placeholder, computes its value, writes
 * that value into the native placeholder, removes rt ranges that stayed empty, and then has the
 * native side apply the replacements. InsertRTF reuses the encoding chosen by PutRTF.
 */
using System;
using System.Collections.Generic;
using System.Text;
namespace ER.Shared.RulesProcessor.RTF
{
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text.RegularExpressions;

    using C2TextProcessingEx;

    using ER.Shared.Placeholders;
    using ER.Shared.Placeholders.Utils;
    using ER.Shared.RulesProcessor.Parser;

    using ER.Shared.Common;

    using Image = System.Drawing.Image;

    /**************************************************************/
    public class CRtfProcessor : IDisposable
	{
		private CRtfProcessorEx m_nativeProcessor    = null;
        /// <summary>
        /// The system default is used until PutRTF finds a code page. A later PutRTF without
        /// \ansicpg keeps the last encoding found rather than going back to the default.
        /// </summary>
        private System.Text.Encoding m_encoding = System.Text.Encoding.Default;

        /// <summary>
        /// When set, it is used in ReplacePlaceHolders instead of a calculator built from the
        /// parser params.
        /// </summary>
        public IPlaceholderValueCalculator CustomPlaceholderValueCalculator; 
		
		public
			CRtfProcessor() {
 	    }
		
		public void
		Dispose() {
		}

        

        public void
			PutRTF(string strRTF)
        {
            // RTF containing \ansicpg1250\ yields 1250 and that encoding; no match returns 0 and
            // leaves m_encoding as it is.
            int codePage = ExtractCodepage(strRTF);
            if (codePage != 0)
            {
                m_encoding = System.Text.Encoding.GetEncoding(codePage);
            }
        
			// Replaces any earlier native processor; the code page is passed along with the bytes.
			m_nativeProcessor = new CRtfProcessorEx(m_encoding.GetBytes(strRTF), m_encoding.CodePage);
		}
		/**************************************************************/
		public string
		GetText() {
			if(null == m_nativeProcessor) {
				return string.Empty;
			}
			
			return m_nativeProcessor.GetText();
		}
		
		/**************************************************************/
		public string
		GetRTF() {
			if(null == m_nativeProcessor) {
				return string.Empty;
			}

            return m_nativeProcessor.GetRTF();
		}
		
		/***********************************************************************************/
		public void
		Remove(int index, int lenght, bool trim) {
			// Like the other forwarding methods, this one silently ignores calls made before
			// PutRTF.
			if(null == m_nativeProcessor) {
				return;
			}

			m_nativeProcessor.RemoveText(index, lenght, trim);
		}
        
		/**************************************************************/
		public void
		Replace(int index, int lenght, string strText) {
			if(null == m_nativeProcessor) {
				return;
			}

			m_nativeProcessor.ReplaceWithText(index, lenght, strText);
		}
		
		/***********************************************************************************/
		public void
		ReplaceWithAsteriks(int index, int lenght) {
			if(null == m_nativeProcessor) {
				return;
			}

			m_nativeProcessor.ReplaceWithAsteriks(index, lenght);
		}

        
        public void
        ReplacePlaceHolders(CParserParams sParams) {
			IPlaceholderValueCalculator valueCalc = CustomPlaceholderValueCalculator;
			if(valueCalc == null) {
				valueCalc = new CPlaceholderValueCalculator(sParams);
			}
            // rtRanges works as a stack of currently open rt ranges. rtRangeEmpty collects closed
            // ranges in which no placeholder produced a value.
            List<CRtfPlaceholderRange> rtRanges = new List<CRtfPlaceholderRange>();
            List<CRtfPlaceholderRange> rtRangeEmpty = new List<CRtfPlaceholderRange>();

            foreach(CRtfPlaceholderEx nativePlaceholder in m_nativeProcessor.GetPlaceholders()) {
                IPlaceholderDesc pd = DeserializePlaceholder(nativePlaceholder);

                if(pd is CPlaceholderRtOpenTag) {
                    CRtfPlaceholderRange rtfPh = new CRtfPlaceholderRange(nativePlaceholder);
                    // Each range starts out empty and stays so unless a placeholder inside it
                    // yields a value.
                    rtfPh.IsEmpty = true;
                    rtRanges.Add(rtfPh);
                } else if(pd is CPlaceholderRtCloseTag) {
                    // A close tag with no open range is ignored; otherwise it closes the most
                    // recently opened range, which supports nesting.
                    if(rtRanges.Count > 0) {
                        CRtfPlaceholderRange currRange = rtRanges[rtRanges.Count - 1];
                        currRange.ClosingPlaceholder = nativePlaceholder;
                        if(currRange.IsEmpty)
                            rtRangeEmpty.Add(currRange);
                        rtRanges.RemoveAt(rtRanges.Count - 1);
                    }
                } else {
                    valueCalc.Proceed(pd);
                    IPlaceholderValue val = valueCalc.Result;

                    if(val is CPlaceholderValueString) {
                        CPlaceholderValueString phValue = (CPlaceholderValueString)val;

                        // Null or empty strings leave the placeholder unwritten and do not mark
                        // ranges as non-empty. Whitespace-only text does count here, unlike in
                        // CRtRangeChecker, which trims.
                        if(string.IsNullOrEmpty(phValue.Value)) {
                            continue;
                        }
                        // Marks every open range, outer ones included, as non-empty; in
                        // {rt}{rt}X{/rt}{/rt} a value for X keeps both ranges.
                        UpdateOpenRanges(rtRanges, false);

                        switch(phValue.Format) {
                            case EnumMailFormat.PlainText:
                                nativePlaceholder.SetPlaceholderValuePureText(phValue.Value);
                                break;
                            case EnumMailFormat.HTML: {
                                // HTML is accepted only for the two link placeholders, whose
                                // anchor href and text become an RTF link. Any other HTML value,
                                // and any RTF value, throws, so the range removal and the final
                                // ReplacePlaceholders call below never run.
                                if(pd is CPlaceholderSenderEmailAsLink || pd is CPlaceholderSenderWebPageAsLink) {

                                    string strUrl = string.Empty;
                                    string strText = string.Empty;

                                    GetPlainTextFromHtmlPlaceholder(phValue.Value, out strUrl, out strText);
                                    nativePlaceholder.SetPlaceholderValueLink(strUrl, strText);
                                } else
                                    throw new Exception("HTML placeholder value is not supported in RTF format");
                            }
                                break;
                            case EnumMailFormat.RTF: {
                                throw new Exception("Rich text formated placeholder value is not supported in RTF format");
                            }
                        }
                    } else if(val is CPlaceholderValueImage) {
                        UpdateOpenRanges(rtRanges, false);

                        CPlaceholderValueImage phValue = (CPlaceholderValueImage)val;

                        // The image object only supplies width and height. The file is read again
                        // as raw bytes and sent as uppercase hex with the dashes removed, so bytes
                        // 0x89 0x50 become "8950". Values that are neither strings nor images are
                        // not written and do not affect ranges.
                        using(Image img = Image.FromFile(phValue.FilePath)) {
                            byte[] imageData = File.ReadAllBytes(phValue.FilePath);
                            string imageString = BitConverter.ToString(imageData).Replace("-", String.Empty);

                            nativePlaceholder.SetPlaceholderValueImage(img.Width, img.Height, imageString);
                        }

                    }
                }
            }

            // Empty ranges are removed only after all values are set, and then ReplacePlaceholders
            // applies them. A range left open at the end never reaches rtRangeEmpty, so it is
            // never removed.
            foreach(CRtfPlaceholderRange rtRange in rtRangeEmpty) {
                m_nativeProcessor.RemovePlaceholderRange(rtRange.OpeningPlaceholder, rtRange.ClosingPlaceholder);
            }
        
            m_nativeProcessor.ReplacePlaceholders();
		}


		public void
		InsertRTF(int index, string strRTF, bool isMultiDisclaimer) {
			if(null == m_nativeProcessor) {
				return;
			}
			
			// The inserted RTF is encoded with the encoding chosen by the last PutRTF.
			m_nativeProcessor.InsertRTF(index, m_encoding.GetBytes(strRTF), isMultiDisclaimer);
		}
		
		public void
		InsertRTF(EnumInsertPosition position, string rtf) {
			// Shorthand for the three-argument overload with isMultiDisclaimer set to false.
			InsertRTF(position, rtf, false);
		}
		
		/**************************************************************/
		public void
		InsertRTF(EnumInsertPosition position, string strRTF, bool isMultiDisclaimer) {
			if(null == m_nativeProcessor) {
				return;
			}
			
			// AtTheEnd is passed as index -1; every other position maps to index 0.
			int index = 0;
			if(position == EnumInsertPosition.AtTheEnd) {
				index = -1;
			}
			
			m_nativeProcessor.InsertRTF(index, 
                m_encoding.GetBytes(strRTF), isMultiDisclaimer);
		}

        /***********************************************/
        public bool
            IsRtfTextEmpty(string strRtf) {
            // Uses a separate native instance with its own encoding, leaving m_encoding and
            // m_nativeProcessor untouched. Null or empty input counts as empty, and so does RTF
            // whose text is only whitespace.
            if(!string.IsNullOrEmpty(strRtf)) {
                Encoding enc = Encoding.Default;
                var codePage = ExtractCodepage(strRtf);
                if(codePage != 0) enc = Encoding.GetEncoding(codePage);

                CRtfProcessorEx contents = new CRtfProcessorEx(enc.GetBytes(strRtf), enc.CodePage);
                return string.IsNullOrWhiteSpace(contents.GetText());
            }
            return true;
        }

        /**************************************************************/

        #region Private methods
        /**************************************************************/
        private string EncodeHexStringToBase64(string strHexString) {
            // Parses two hex digits at a time and stores each byte at the even index equal to its
            // offset in the string, which leaves zero bytes at the odd indices. ASCII decoding
            // followed by removing '\0' then drops those gaps, so "4142" gives bytes 41 00 42 00,
            // then "A\0B\0", then "AB". A zero byte encoded in the hex is dropped as well.
            var data = new byte[strHexString.Length];
            for (var index=0; index < strHexString.Length; index +=2)
            {
                string strByte = strHexString.Substring(index, 2);
                byte byteValue = Convert.ToByte(strByte, 16);
                data[index] = byteValue;
            }
            string normal = Encoding.ASCII.GetString(data);
            normal = normal.Replace("\0", "");
            return normal;

        }
        /***********************************************/
        private
            void
            UpdateOpenRanges(List<CRtfPlaceholderRange> rtRanges, bool bIsEmpty) {
            // Sets the flag on every range on the stack; in this class it is only called with
            // false.
            foreach(CRtfPlaceholderRange range in rtRanges) {
                range.IsEmpty = bIsEmpty;
            }
        }

        /***********************************************/
        private
            IPlaceholderDesc
            DeserializePlaceholder(CRtfPlaceholderEx serializdePlaceholder) {
            // The native data is decoded in three steps: hex to ASCII text, that text from base64
            // to bytes, and those bytes through BinaryFormatter. The result is null when the
            // object is not an IPlaceholderDesc.
            byte[] phBlob = System.Convert.FromBase64String(EncodeHexStringToBase64(serializdePlaceholder.GetSerializedData()));

            using(Stream stream = new MemoryStream(phBlob)) {
                BinaryFormatter serializer = new BinaryFormatter();
                serializer.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                serializer.Binder = new CPlaceholderSerializationLegacyBinder();
                return serializer.Deserialize(stream) as IPlaceholderDesc;
            }
        }

        /***********************************************/
        private
            void GetPlainTextFromHtmlPlaceholder(string strInput, out string strUrl, out string strText) {
            strUrl = string.Empty;
            strText = string.Empty;

            // Matches only the first anchor whose href is double-quoted, with no other attributes,
            // and whose text contains no tags; for example, <a href="u">t</a> gives url "u" and
            // text "t". Without a match, both outputs stay empty.
            Match m = System.Text.RegularExpressions.Regex.Match(strInput, "<a\\s*href\\s*=\\s*?\"(?<url>[^\"<>]*?)\"\\s*>(?<text>[^<>]*?)</a>");
            if(m.Success) {
                strText = m.Groups["text"].Value;
                strUrl = m.Groups["url"].Value;
            }
        }

        /***********************************************/
        private int ExtractCodepage(string strRTF)
        {
            // The digits must be followed directly by a backslash; for example
            // "\ansicpg1252\deff0" yields 1252.
            Match m = Regex.Match(strRTF, @"\\ansicpg(?<codepage>\d*?)\\");
            if (m.Success)
            {
                return Int32.Parse(m.Groups["codepage"].Value);
            }

            return 0;
        }

        #endregion


        #region types

        /// <summary>
        /// Immutable pair made of a field ID and a flag that says whether to keep the field's text.
        /// </summary>
        private struct CDeletedFieldDesc
        {
            public CDeletedFieldDesc(int iFieldID, bool bKeepText)
            {
                m_iFieldID = iFieldID;
                m_bKeepText = bKeepText;
            }

            public int FieldID
            {
                get
                {
                    return m_iFieldID;
                }
            }

            public bool KeepText
            {
                get
                {
                    return m_bKeepText;
                }
            }

            private int m_iFieldID;
            private bool m_bKeepText;
        }
        #endregion
    }

}

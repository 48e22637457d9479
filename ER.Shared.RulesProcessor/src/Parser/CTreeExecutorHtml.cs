/*
 * Renders a flat list of parsed text fragments into HTML. Proceed walks the list once with a
 * shared cursor and dispatches each fragment by runtime type to a handler for placeholders, images
 * or block openings; any other fragment's Value is copied as is. Placeholders are filled by a
 * value calculator and converted to HTML according to their format. Image paths are resolved
 * against the directory of the base URL and, when a content-images container is given, turned into
 * cid: references registered there. A block runs its fragments in a child executor that shares
 * params, images and calculator, and its output is kept only if it filled a placeholder or found
 * none.
 */
using ER.Shared.Common;
using C2Common.Multimethods;
using ER.Shared.Html;
using ER.Shared.Placeholders.Utils;
using ER.Shared.RulesProcessor.RTF;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ER.Shared.RulesProcessor.Parser
{
    class CTreeExecutorHtml
    {
        CMethodsContainer<ITextFragment> m_multimethods = new CMethodsContainer<ITextFragment>();

        private CParserParams m_sParams;
        private CTreeExecutorResult m_result = new CTreeExecutorResult();

        private CTextFragmentsList m_fragmentsList;
        /// <summary>
        /// Cursor into m_fragmentsList, shared by Proceed and the block handler, which moves it
        /// past a block's fragments; it is never reset, so a second Proceed call adds nothing.
        /// </summary>
        private int m_iFragmentToProcess;
        private string m_strHtmlBaseUrl = "";
        /// <summary>
        /// Directory of the base URL, e.g. "C:\mail" for "C:\mail\template.htm"; empty means image
        /// paths are not rebased.
        /// </summary>
        private string m_strHtmlWorkingDir = "";
        private IPlaceholderValueCalculator m_customPlaceholdersCalculator = null;
        /// <summary>
        /// When set, images are embedded as cid: references and their files are added here; when
        /// null, src paths are written out instead.
        /// </summary>
        private CContentImagesContainer m_contentImages;

        public CTreeExecutorHtml(string strHtmlBaseUrl, CParserParams sParams, CTextFragmentsList fragmentsList, CContentImagesContainer contentImages)
        {
            if (!String.IsNullOrEmpty(strHtmlBaseUrl))
            {
                this.m_strHtmlBaseUrl = strHtmlBaseUrl.Trim();
                if (this.m_strHtmlBaseUrl.Length > 0)
                {
                    this.m_strHtmlWorkingDir = Path.GetDirectoryName(this.m_strHtmlBaseUrl);
                }
            }

            this.m_sParams = sParams;
            this.m_fragmentsList = fragmentsList;

            m_contentImages = contentImages;

            m_multimethods.Add(new CMethodPtr<CTextFragmentPlaceholderHtml, ITextFragment>(Proceed));
            m_multimethods.Add(new CMethodPtr<CTextFragmentImage, ITextFragment>(Proceed));
            m_multimethods.Add(new CMethodPtr<CTextFragmentRtOpen, ITextFragment>(Proceed));
        }

        public IPlaceholderValueCalculator CustomPlaceholdersCalculator
        {
            get
            {
                return this.m_customPlaceholdersCalculator;
            }
            set
            {
                this.m_customPlaceholdersCalculator = value;
            }
        }

        public void Proceed()
        {
            while (this.m_iFragmentToProcess < this.m_fragmentsList.Count)
            {
                ITextFragment fragment = null;
                try
                {
                    fragment = this.m_fragmentsList[this.m_iFragmentToProcess++];
                    // Fragments with no handler, including a close marker with no open before it,
                    // are appended as their raw Value. The cursor has already moved, so a fragment
                    // that throws is logged and skipped.
                    if (!this.m_multimethods.Invoke(fragment))
                    {
                        this.m_result.AppendText(fragment.Value);
                    }
                }
                catch (Exception ex)
                {
                    if (this.m_sParams.LogFile != null)
                        this.m_sParams.LogFile.LogException(ex, string.Format("Failed to process text fragment ({0})", fragment == null ? string.Empty : fragment.Value));
                }
            }
        }

        public CTreeExecutorResult Result
        {
            get
            {
                return this.m_result;
            }
        }

        private void Proceed(CTextFragmentPlaceholderHtml fragment)
        {
            // A blob that does not decode to a placeholder is passed through unchanged and not
            // counted.
            var placeholder = CPlaceholderHelper.PlaceholderFromBlob(fragment.Blob);
            if (placeholder == null)
            {
                this.m_result.AppendText(fragment.Value);
                return;
            }

            // Counted before evaluation, so a placeholder whose value comes out empty still counts
            // as found for the block-dropping rule.
            this.m_result.FoundPlaceholdersCount++;

            IPlaceholderValueCalculator replaceVal = this.m_customPlaceholdersCalculator ?? new CPlaceholderValueCalculator(m_sParams);

            replaceVal.Proceed(placeholder);
            string replacedValue = string.Empty;

            IPlaceholderValue placeholderValue = replaceVal.Result;
            if (placeholderValue is CPlaceholderValueString)
            {
                CPlaceholderValueString placeholderString = (CPlaceholderValueString)placeholderValue;
                switch (placeholderString.Format)
                {
                    case EnumMailFormat.PlainText:
                        {
                            // Plain text is entity-escaped and each Environment.NewLine becomes
                            // <br /> so its line breaks survive in HTML; a lone "\n" is left as
                            // is.
                            replacedValue = C2Common.CHtmlHelpers.EscapeHtmlEntities(placeholderString.Value);
                            replacedValue = replacedValue.Replace(Environment.NewLine, "<br />");
                        }
                        break;

                    case EnumMailFormat.HTML:
                        {
                            replacedValue = placeholderString.Value;
                        }
                        break;

                    case EnumMailFormat.RTF:
                        {
                            // RTF is converted to a full HTML document and only its body is kept
                            // so it can be inlined.
                            using (var converter = new CTXControlRtfConverter())
                            {
                                converter.PutRTF(placeholderString.Value);
                                replacedValue = C2Common.CHtmlHelpers.ExtractHtmlBody(converter.GetHtml());
                            }
                        }
                        break;
                }

                // The fragment wraps the value with its surrounding markup, and the wrapped result
                // is what gets appended; an empty value leaves only the markup, which does not count
                // as a replacement.
                fragment.SetPlaceholderValue(replacedValue);
                if (String.IsNullOrEmpty(replacedValue))
                {
                    this.m_result.AppendText(fragment.Value);
                    return;
                }
                // The wrapped fragment text replaces the bare value, so the markup is appended and
                // the placeholder counts as replaced.
                replacedValue = fragment.Value;
            }
            else if (placeholderValue is CPlaceholderValueImage)
            {
                CPlaceholderValueImage placeholderImage = (CPlaceholderValueImage)placeholderValue;

                // Without a container the image is referenced by its file path; with one, a path
                // that cannot be embedded leaves the value empty, so nothing is appended and the
                // placeholder is not counted as replaced.
                if (this.m_contentImages == null)
                {
                    replacedValue = string.Format("<IMG border=0 hspace=0 alt=\"\" src=\"{0}\">", placeholderImage.FilePath);
                }
                else
                {
                    string strContentID = "";
                    if (this.ConvertFilePathToContentID(placeholderImage.FilePath, out strContentID))
                    {
                        replacedValue = string.Format("<IMG border=0 hspace=0 alt=\"\" src=\"cid:{0}\">", strContentID);
                    }
                }
            }

            // A value of any other type arrives here empty and only counts as found.
            this.m_result.AppendText(replacedValue);

            if (!String.IsNullOrEmpty(replacedValue))
                this.m_result.ReplacedPlaceholdersCount++;
        }

        private void Proceed(CTextFragmentImage fragment)
        {
            // An image with no source is copied through as it stands.
            if (string.IsNullOrEmpty(fragment.FilePath))
            {
                this.m_result.AppendText(fragment.Value);
                return;
            }

            // The path is stripped of quotes before it is resolved (an absolute URL, such as a web
            // address, is kept as it is); the replacement below searches for the raw FilePath, not
            // this normalised form.
            string strImagePath = fragment.FilePath.Trim(new char[] { ' ', '\"', '\'' });
            // Example: working directory "C:\mail" and src "'img/logo.png'" give
            // "C:\mail\img/logo.png"; anything Uri.TryCreate accepts as absolute is kept, and with
            // no working directory the trimmed path is used.
            if (!string.IsNullOrEmpty(this.m_strHtmlWorkingDir) && !Uri.TryCreate(strImagePath, UriKind.Absolute, out _))
                strImagePath = Path.Combine(this.m_strHtmlWorkingDir, strImagePath);

            if (this.m_contentImages != null)
            {
                // we use embeded images

                string strFragmentValue = fragment.Value;

                string strContentID = "";
                if (!this.ConvertFilePathToContentID(strImagePath, out strContentID))
                {
                    this.m_result.AppendText(strFragmentValue);
                    return;
                }

                // Every occurrence of the raw FilePath in the markup is swapped for "cid:" plus
                // the new ID.
                strFragmentValue = strFragmentValue.Replace(fragment.FilePath, "cid:" + strContentID);
                this.m_result.AppendText(strFragmentValue);
            }
            else
            {
                string strFragmentValue = fragment.Value;
                // Without embedding, the raw path is swapped for the resolved one so the output
                // points at the rebased location.
                strFragmentValue = strFragmentValue.Replace(fragment.FilePath, strImagePath);
                this.m_result.AppendText(strFragmentValue);
            }
        }

        private bool ConvertFilePathToContentID(string path, out string strResultContentID)
        {
            strResultContentID = "";

            if (path.Length < 3)
                return false;

            int iFileProtocolIndex = path.IndexOf("http://");
            if (iFileProtocolIndex >= 0)
            { //seems like an http file - or html file

                return false;
            }

            // convert the path
            System.Text.StringBuilder pathBuilder = new System.Text.StringBuilder(2048);
            uint pathBufferLen = 2048 - 1;
            // PathCreateFromUrl turns a file: URL into a local path; any non-zero HRESULT leaves
            // the input as it was.
            int result = PathCreateFromUrl(path, pathBuilder, ref pathBufferLen, 0);
            if (result == 0) // S_OK
                path = pathBuilder.ToString();

            // validate path exists
            path = path.Replace('/', '\\').Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
                return false;

            // The ID is the file name without extension plus six GUID characters, e.g. "logo"
            // becomes something like "logo3f2a9c"; the container then makes it unique and spaces
            // are removed.
            string filename = Path.GetFileNameWithoutExtension(path);

            // guid part is still needed for mhtml generation
            filename += GetRandomGeneratedPart();

            // make sure it's unqiue
            if (m_contentImages != null)
            {
                filename = m_contentImages.MakeContentIdUnique(filename);
                filename = filename.Replace(" ", "");
                m_contentImages.Add(new CContentAttachmentDesc(path, filename));
            }

            strResultContentID = filename;

            return true;
        }

        private string GetRandomGeneratedPart()
        {
            return System.Guid.NewGuid().ToString().Substring(0, 6);
        }

        [DllImport("shlwapi.dll", EntryPoint = "PathCreateFromUrl", SetLastError = true)]
        static extern int PathCreateFromUrl(
                    [In] string url,
                    [Out] StringBuilder path,
                    [In, Out] ref uint pathLength,
                    [In] uint reserved);

        /// <summary>
        /// Collects fragments up to the matching close (a nested block is collected whole), or to the
        /// end of the list, and runs them through a child executor. The whole block is dropped if it
        /// held placeholders but none of them were filled.
        /// </summary>
        private void Proceed(CTextFragmentRtOpen fragment)
        {
            CTextFragmentsList fragmentsList = new CTextFragmentsList();
            // Nesting depth: an inner open raises it and its close lowers it, so only the close at
            // depth zero ends this block, and that close is consumed without being collected.
            // Example: Open, a, Open, b, Close, c, Close collects a, Open, b, Close, c.
            int nNestedBlocks = 0;
            while (this.m_iFragmentToProcess < this.m_fragmentsList.Count)
            {
                ITextFragment fragmentInBlock = this.m_fragmentsList[this.m_iFragmentToProcess++];
                CTextFragmentRtClose close = fragmentInBlock as CTextFragmentRtClose;
                if (close != null)
                {
                    if (nNestedBlocks == 0)
                        break;
                    nNestedBlocks--;
                }
                if (fragmentInBlock is CTextFragmentRtOpen)
                    nNestedBlocks++;
                fragmentsList.Add(fragmentInBlock);
            }
            // The child shares the base URL, params and content-images container, so its embedded
            // images register in the same place, and it handles inner blocks by this same rule.
            CTreeExecutorHtml parser = new CTreeExecutorHtml(this.m_strHtmlBaseUrl, this.m_sParams, fragmentsList, this.m_contentImages);
            parser.CustomPlaceholdersCalculator = this.m_customPlaceholdersCalculator;
            parser.Proceed();
            CTreeExecutorResult result = parser.Result;
            if ((result.FoundPlaceholdersCount > 0) && (result.ReplacedPlaceholdersCount <= 0))
            {
                return;
            }
            // Merging adds the child's counts, so an enclosing block judges by every placeholder
            // inside it.
            this.m_result.AppendResult(result);
        }
    }
}

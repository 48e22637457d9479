/*
 * Turns a flat list of parsed text fragments into plain text. Proceed walks the list once with a
 * cursor and dispatches each fragment by runtime type to a placeholder handler or a block handler;
 * every other fragment's Value is copied as is. Placeholders are resolved by a value calculator
 * and reduced to plain text whatever their format. A block collects the fragments up to its
 * matching close, runs them in a child executor and keeps the child's output only if it filled a
 * placeholder or found none. An exception on one fragment is logged and the walk goes on with the
 * next.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using C2Common;
using C2Common.Multimethods;
using ER.Shared.Common;
using ER.Shared.Html;
using ER.Shared.Placeholders.Utils;
using ER.Shared.RulesProcessor.RTF;

namespace ER.Shared.RulesProcessor.Parser
{
    class CTreeExecutorPureText
    {
        #region Multimethods implementation

        private CMethodsContainer<ITextFragment> m_multimethods = new CMethodsContainer<ITextFragment>();

        #endregion
        
        private CParserParams m_sParams;

        /// <summary>
        /// When null, each placeholder gets a new default calculator built from the parser params;
        /// child executors for blocks inherit this value.
        /// </summary>
        private IPlaceholderValueCalculator customPlacholderValueCalculator = null;
        public IPlaceholderValueCalculator CustomPlaceholderValueCalculator
        {
            get
            {
                return this.customPlacholderValueCalculator;
            }
            set
            {
                this.customPlacholderValueCalculator = value;
            }
        }

        private CTreeExecutorResult m_result = new CTreeExecutorResult();

        private CTextFragmentsList m_fragmentsList;
        /// <summary>
        /// Index of the next fragment; the block handler advances it past what it collects so the
        /// main loop resumes after the block, and it is never reset, so a second Proceed call adds
        /// nothing.
        /// </summary>
        private int m_iFragmentToProcess;

        public CTreeExecutorPureText(CParserParams sParams, CTextFragmentsList fragmentsList)
        {
            this.m_sParams = sParams;
            this.m_fragmentsList = fragmentsList;

            m_multimethods.Add(new CMethodPtr<CTextFragmentPlaceholderPureText, ITextFragment>(Proceed));
            m_multimethods.Add(new CMethodPtr<CTextFragmentRtOpen, ITextFragment>(Proceed));
        }

        public void Proceed()
        {
            while (this.m_iFragmentToProcess < this.m_fragmentsList.Count)
            {
                ITextFragment fragment = null;

                try
                {
                    // The cursor moves before dispatch, so a fragment that throws is skipped
                    // rather than retried.
                    fragment = this.m_fragmentsList[this.m_iFragmentToProcess++];
                    if (!m_multimethods.Invoke(fragment))
                        this.m_result.AppendText(fragment.Value);
                }
                catch (Exception ex)
                {
                    if (this.m_sParams.LogFile != null)
                        this.m_sParams.LogFile.LogException(ex, string.Format("Failed to process text fragment ({0})",
                            fragment == null ? string.Empty : fragment.Value));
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

        private void Proceed(CTextFragmentPlaceholderPureText fragment)
        {
            // A blob that does not decode to a placeholder is copied through and not counted.
            IPlaceholderDesc objPlaceholder = CPlaceholderHelper.PlaceholderFromBlob(fragment.Blob);
            if (objPlaceholder == null)
            {
                this.m_result.AppendText(fragment.Value);
                return ;
            }
                                
            // Counted as found before evaluation, so a placeholder that yields nothing still
            // counts toward the block-dropping rule.
            this.m_result.FoundPlaceholdersCount++;

            IPlaceholderValueCalculator replaceVal = this.CustomPlaceholderValueCalculator ?? new CPlaceholderValueCalculator(m_sParams);

            replaceVal.Proceed(objPlaceholder);
            string strReplacedVal = string.Empty;

            IPlaceholderValue placeholderValue = replaceVal.Result;
            // Image values and any other value type leave the replacement empty: nothing is
            // appended and the placeholder counts as found but not replaced.
            if (placeholderValue is CPlaceholderValueString)
            {
                CPlaceholderValueString placeholderString = (CPlaceholderValueString)placeholderValue;
                switch (placeholderString.Format)
                {
                    case EnumMailFormat.PlainText:
                        {
                            strReplacedVal = placeholderString.Value;
                        }
                        break;

                    case EnumMailFormat.HTML:
                        {
                            // HTML is reduced by deleting every <...> tag, e.g. "<b>Hi</b> there"
                            // becomes "Hi there"; entities are left as written.
                            System.Text.RegularExpressions.Regex reg =
                                new System.Text.RegularExpressions.Regex("<[^>]+>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                            strReplacedVal = reg.Replace(placeholderString.Value, string.Empty);
                        }
                        break;

                    case EnumMailFormat.RTF:
                        {
                            using (CRtfProcessor rtf = new CRtfProcessor())
                            {
                                rtf.PutRTF(placeholderString.Value);
                                strReplacedVal = rtf.GetText();
                            }
                        }
                        break;
                }
            }

            this.m_result.AppendText(strReplacedVal);

            if (!String.IsNullOrEmpty(strReplacedVal))
                this.m_result.ReplacedPlaceholdersCount++;
        }
        
        /// <summary>
        /// Collects fragments up to the matching close (a nested block is collected whole); the block
        /// is dropped when it found placeholders but replaced none.
        /// </summary>
        private void Proceed(CTextFragmentRtOpen fragment)
        {
            CTextFragmentsList fragmentsList = new CTextFragmentsList();
            // Depth of nested blocks: a nested open raises it and its close lowers it, and only a
            // close at depth zero ends this block, being consumed but not collected. With no
            // matching close the block runs to the end of the list.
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

            // The child shares params and calculator and handles nested blocks in turn by the same
            // rule.
            CTreeExecutorPureText parser = new CTreeExecutorPureText(this.m_sParams, fragmentsList);
            parser.CustomPlaceholderValueCalculator = this.CustomPlaceholderValueCalculator;
            parser.Proceed();

            CTreeExecutorResult result = parser.Result;
            if ((result.FoundPlaceholdersCount > 0) && (result.ReplacedPlaceholdersCount <= 0))
            {
                return;
            }
            // Merging adds the child's counts, so an enclosing block judges by all placeholders
            // inside it.
            this.m_result.AppendResult(result);
        }

        [DllImport("shlwapi.dll", EntryPoint = "PathCreateFromUrl", SetLastError = true)]
        static extern int PathCreateFromUrl(
                    [In] string url,
                    [Out] StringBuilder path,
                    [In, Out] ref uint pathLength,
                    [In] uint reserved);
    }
}

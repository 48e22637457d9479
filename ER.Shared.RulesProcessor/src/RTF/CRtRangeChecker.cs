/*
 * Filters a sequence of TX Text Control TextFields so that each {rt}…{/rt} range whose
 * placeholders all evaluate to nothing is dropped. Proceed walks a snapshot of the fields once
 * with a two-state machine. Fields outside a range go straight into FieldsResultset. Fields inside
 * a range are buffered and appended as one block only when IsRangeEmpty finds a visible value.
 * Order is preserved for every field that is kept.
 */
using System;
using System.Collections.Generic;

using ER.Shared.Common;
using ER.Shared.Placeholders.Utils;
using ER.Shared.RulesProcessor.Parser;

using TXTextControl;


namespace ER.Shared.RulesProcessor.RTF
{
    /*******************************************/
    internal class CRtRangeChecker
    {
        private enum EnumParserState : int
        {
            stateSearching = 0,
            stateWithinRtRange,
        }

        private CRtfProcessor m_processor;

        private System.Collections.IEnumerable m_fields;
        private CParserParams m_sParams;

        /// <summary>
        /// Filled by Proceed and never cleared, so a second Proceed call appends after the first
        /// call's results.
        /// </summary>
        List<TextField> m_fieldsResultset = new List<TextField>();

        public
            CRtRangeChecker(CRtfProcessor processor, System.Collections.IEnumerable fields, CParserParams sParams)
        {
            m_processor = processor;
            m_fields    = fields;
            m_sParams   = sParams;
        }

        public
            List<TextField>
            FieldsResultset
        {
            get
            {
                return m_fieldsResultset;
            }
        }

        /***********************************************/
        public
            void
            Proceed()
        {
            EnumParserState currState = EnumParserState.stateSearching;

            List<TextField> listRtRange = new List<TextField>();

            List<TextField> listOfFields = new List<TextField>();

            foreach (TextField field in m_fields)
            {
                listOfFields.Add(field);
            }

            foreach (TextField field in listOfFields)
            {
                string strText = field.Text;
                switch (currState)
                {
                    case EnumParserState.stateSearching:
                        {
                            // The comparison is case-insensitive on the whole field text, so
                            // "{RT}" opens a range but " {rt}" does not. A "{/rt}" met in this
                            // state is kept as an ordinary field.
                            if (string.Compare(strText, "{rt}", true) == 0)
                            {
                                // The opening tag is buffered with its range, so it is kept or
                                // dropped together with its contents.
                                listRtRange.Add(field);
                                currState = EnumParserState.stateWithinRtRange;
                            }
                            else
                                m_fieldsResultset.Add(field);
                        } break;
                    case EnumParserState.stateWithinRtRange:
                        {
                            // A nested "{rt}" inside a range is just buffered, and the first
                            // "{/rt}" closes the whole buffer; {rt} A {rt} B {/rt} forms one
                            // range.
                            if (string.Compare(strText, "{/rt}", true) == 0)
                            {
                                currState = EnumParserState.stateSearching;

                                listRtRange.Add(field);

                                if (!IsRangeEmpty(listRtRange))
                                {
                                    m_fieldsResultset.AddRange(listRtRange);
                                }
                                listRtRange.Clear();
                            }
                            else
                            {
                                listRtRange.Add(field);
                            }
                        } break;
                }
            }

            // A range still open when the fields run out has no closing tag, but it is kept if it
            // has a visible value and dropped otherwise.
            if (listRtRange.Count > 0 && !IsRangeEmpty(listRtRange))
            {
                m_fieldsResultset.AddRange(listRtRange);
            }
        }

        /***********************************************/
        private
            bool
            IsRangeEmpty(List<TextField> listRtRange)
        {
            // Each field's Name, not its Text, is parsed as a placeholder blob, and fields that do
            // not parse are ignored. The method returns false at the first string value that is
            // non-blank after trimming, or at the first image value. Whitespace-only strings and
            // values of any other type count as empty. For example, a range whose only placeholder
            // yields "  " is empty and is dropped.
            foreach (TextField field in listRtRange)
            {
                CPlaceholderValueCalculator valueCalc = new CPlaceholderValueCalculator(m_sParams);
                string strText = field.Name;

                IPlaceholderDesc ph = CPlaceholderHelper.PlaceholderFromBlob(strText);

                if (ph != null)
                {
                    valueCalc.Proceed(ph);
                    IPlaceholderValue val = valueCalc.Result;

                    if (val is CPlaceholderValueString)
                    {
                        CPlaceholderValueString phValue = (CPlaceholderValueString)val;

                        string strValue = phValue.Value.Trim();

                        if (strValue.Length > 0)
                            return false;
                    }
                    else if (val is CPlaceholderValueImage)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}

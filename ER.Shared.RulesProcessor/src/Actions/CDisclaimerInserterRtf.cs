/*
 * Adds the top and bottom RTF disclaimers configured on a rule action to an RTF message body.
 * Proceed renders each disclaimer with one CDisclaimerTextRtf. It converts the body and the
 * disclaimers to plain text so the finder service can check whether each one is already present.
 * It then edits a second RTF processor that holds the body, putting the top disclaimer at the
 * start and the bottom one at the end or at the reply position found by the position finder. The
 * body is written back only when at least one disclaimer was inserted.
 */
using System;
using Parser=ER.Shared.RulesProcessor.Parser;
using RTF = ER.Shared.RulesProcessor.RTF;
using AD = ER.Shared.AD;
using Utils = ER.Shared.RulesProcessor.Utils;
using Common = ER.Shared.Common;

using Html = ER.Shared.Html;
using Services = ER.Shared.RulesProcessor.Services;
using Support = ER.Shared.RulesProcessor.Support;
using C2Common;
using PositionFinderResult = ER.Shared.TextProcessors.CDisclaimerPositionFinderResult ;

namespace ER.Shared.RulesProcessor.Actions
{
	public class CDisclaimerInserterRtf : CDisclaimerInserter
	{
		public CDisclaimerInserterRtf(IRulesProcessorContext context, Settings.Actions.CRuleActionInsertDisclaimer action, IMessage message)
			: base(context, action, message)
		{
		}

		public override void Proceed()
		{
			m_context.AgentLogFile.LogInfoMessage("RTF disclaimer inserter started.", EnumC2LogFileLevel.Debug);

			// If this is null, CDisclaimerTextRtf.Load leaves the template placeholders untouched.
			AD.UserAdData userData = m_context.Cache.GetUser(m_message.Sender.Address, m_context.AgentLogFile);
			CDisclaimerTextRtf disclaimerGenerator = new CDisclaimerTextRtf(m_context.AgentLogFile);
			disclaimerGenerator.DemoMarker = m_context.DemoMarkers.RtfMarker;
			string strTopDisclaimer = "";
			string strBottomDisclaimer = "";

			if (m_action.RtfTemplates.Top.Visible)
			{
				m_context.AgentLogFile.LogInfoMessage("Loading top RTF disclaimer template", EnumC2LogFileLevel.Debug);
				// One generator serves both templates, and each Load resets Value, so Value is
				// read right after each Load. The marker is switched off here so that it appears
				// only with the bottom disclaimer.
				disclaimerGenerator.AddDemoMarker = false;
				disclaimerGenerator.Load(m_action.RtfTemplates.Top.TemplateText, userData, m_message, m_context.Services);
				strTopDisclaimer = disclaimerGenerator.Value;
			}

			// The bottom part is also built when only the demo marker is wanted: an empty template
			// then yields a Value that holds just the marker.
			if (m_action.RtfTemplates.Bottom.Visible || (m_context.DemoMarkers.AddMarkers && !IgnoreMarkers))
			{
				disclaimerGenerator.AddDemoMarker = (m_context.DemoMarkers.AddMarkers && !IgnoreMarkers);
				string strBottomTemplateText = "";

				if (m_action.RtfTemplates.Bottom.Visible)
				{
					strBottomTemplateText = m_action.RtfTemplates.Bottom.TemplateText;
				}

				m_context.AgentLogFile.LogInfoMessage("Loading bottom RTF disclaimer template", EnumC2LogFileLevel.Debug);
				disclaimerGenerator.Load(strBottomTemplateText, userData, m_message, m_context.Services);
				strBottomDisclaimer = disclaimerGenerator.Value;
			}

			// A failed Load also leaves Value empty, so rendering errors stop here without
			// touching the body.
			if (strTopDisclaimer.Length < 1 && strBottomDisclaimer.Length < 1)
			{
				m_context.AgentLogFile.LogInfoMessage("Both top and bottom disclaimers are empty. Message was not modified.");
				return;
			}

			string strBody = Utils.CMessageBody.MessageBodyRead(m_message);

			// Used only for RTF-to-text conversions, because each conversion loads new RTF into
			// this processor. Using procRtfBody for them would replace the body being edited.
			using (RTF.CRtfProcessor processor = new RTF.CRtfProcessor())
			{
				string existingTopDisclaimer = string.Empty;
				if (m_action.Options.Top.DoNotInsertIfAlreadyExists)
				{
					// Plain-text forms are computed only for a side whose existence check is
					// enabled, and stay empty otherwise.
					existingTopDisclaimer = ConvertRtfToText(processor, strTopDisclaimer);
				}

				string existingBottomDisclaimer = string.Empty;
				if (m_action.Options.Bottom.DoNotInsertIfAlreadyExists)
				{
					existingBottomDisclaimer = ConvertRtfToText(processor, strBottomDisclaimer);
				}

				string strBodyPureTextNoDisclaimer = ConvertRtfToText(processor, strBody);

				using (RTF.CRtfProcessor procRtfBody = new RTF.CRtfProcessor())
				{
					procRtfBody.PutRTF(strBody);
					bool bBodyChanged = false;

					// Insert Top disclaimer at the beginning of the message.
					if (!string.IsNullOrEmpty(strTopDisclaimer))
					{
						if (m_action.Options.Top.DoNotInsertIfAlreadyExists
							&& CheckIfDisclaimerExists(strBodyPureTextNoDisclaimer, existingTopDisclaimer))
						{
							m_context.AgentLogFile.LogInfoMessage("Top RTF disclaimer already exists in the message body.", EnumC2LogFileLevel.Info);
						}
						else
						{
							procRtfBody.InsertRTF(RTF.EnumInsertPosition.AtTheBeginning, strTopDisclaimer, m_action.Options.IsMultiDisclaimer);
							bBodyChanged = true;
						}
					}

					// After a top insertion the plain text is rebuilt from the edited body. The
					// bottom existence check and the reply position search then work on text that
					// matches the current procRtfBody content.
					if (bBodyChanged)
					{
						string strBodyRtfWithTopDisclaimer = procRtfBody.GetRTF();
						strBodyPureTextNoDisclaimer = ConvertRtfToText(processor, strBodyRtfWithTopDisclaimer);
					}

					// Insert Bottom disclaimer message.
					if (!string.IsNullOrEmpty(strBottomDisclaimer))
					{
						if (m_action.Options.Bottom.DoNotInsertIfAlreadyExists
							&& CheckIfDisclaimerExists(strBodyPureTextNoDisclaimer, existingBottomDisclaimer))
						{
							m_context.AgentLogFile.LogInfoMessage("Bottom RTF disclaimer already exists in the message body.", EnumC2LogFileLevel.Info);
						}
						else
						{
							int iBottomInsertPosition = -1;

							// Only insertAfterResponse uses the finder's plain-text offset. A -1
							// result falls back to the end, as every other option does.
							if (m_action.Options.Bottom.InsertOptions == Settings.Actions.CDisclaimerOptionsBottom.EnumInsertOption.insertAfterResponse)
							{
								iBottomInsertPosition = FindReplyTextPosition(strBodyPureTextNoDisclaimer);

								if (iBottomInsertPosition >= 0)
								{
									procRtfBody.InsertRTF(iBottomInsertPosition, strBottomDisclaimer, m_action.Options.IsMultiDisclaimer);
								}
								else
								{
									procRtfBody.InsertRTF(RTF.EnumInsertPosition.AtTheEnd, strBottomDisclaimer, m_action.Options.IsMultiDisclaimer);
								}
							}
							else
							{
								procRtfBody.InsertRTF(RTF.EnumInsertPosition.AtTheEnd, strBottomDisclaimer, m_action.Options.IsMultiDisclaimer);
							}
							bBodyChanged = true;
						}
					}

					if (bBodyChanged)
					{
						m_context.AgentLogFile.LogInfoMessage("Top/Bottom RTF disclaimers inserted in the message.");
						string strBodyWithDisclaimer = procRtfBody.GetRTF();
						Utils.CMessageBody.MessageBodyWrite(m_message, strBodyWithDisclaimer);
					}
					else
					{
						m_context.AgentLogFile.LogInfoMessage("Top/Bottom RTF disclaimers - message body was not modified.");
					}
				}
			}
		}

		/// <summary>
		/// Subtracts the line feeds before the offset and adds one. For example, offset 10 with two
		/// '\n' before it gives 9, and offset 0 gives 1. -1 is passed through unchanged. An offset
		/// past the end makes Substring throw, so the input offset is kept, and any result below
		/// zero, such as from another negative input, becomes 0.
		/// </summary>
		private int CorrectInputPosition(int iInsertDislaimerPosition, string strBodyPureText)
		{
			if (iInsertDislaimerPosition == -1)
			{
				return iInsertDislaimerPosition;
			}

			int iCorrectedPosition = iInsertDislaimerPosition;

			try
			{
				string strDislaimerCutOff = strBodyPureText.Substring(0, iInsertDislaimerPosition);

				int iNumberOfNexLines = 0;

				for (int iCounter = 0; iCounter < strDislaimerCutOff.Length; iCounter++)
				{
					if (strDislaimerCutOff[iCounter] == '\n')
					{
						iNumberOfNexLines++;
					}
				}

				iCorrectedPosition = iInsertDislaimerPosition - iNumberOfNexLines + 1;
			}
			catch
			{
			}

			if (iCorrectedPosition >= 0)
			{
				return iCorrectedPosition;
			}

			return 0;
		}

		/// <summary>
		/// Returns the finder's position, or -1 when no result comes back. Line feeds in the
		/// description are replaced so that the log entry stays on one line.
		/// </summary>
		private int FindReplyTextPosition(string strBody)
		{
			Services.CServiceDisclaimerPositionFinder service = m_context.Services.GetService<Services.CServiceDisclaimerPositionFinder>();
			PositionFinderResult result = service.FindInRtf(m_context.AgentLogFile, strBody);			
			if (result == null)
			{
				m_context.AgentLogFile.LogInfoMessage("Failed to find RTF disclaimer position.");
				return -1;
			}

			string singleLineText = result.Description.Replace('\n', ' ');
			m_context.AgentLogFile.LogInfoMessage(string.Format("RTF disclaimer position found: {0}, '{1}'", 
				result.Position, singleLineText), EnumC2LogFileLevel.Info);
			return result.Position;
		}

		/// <summary>
		/// With no finder service this returns false, so the disclaimer is inserted as if absent.
		/// </summary>
		private bool CheckIfDisclaimerExists(string strBody, string strDisclaimer)
		{
			Support.CServiceDisclaimerFinder service = GetDisclaimerFinderService();
			if (service == null)
			{
				return false;
			}

			return service.FindRtf(strDisclaimer, strBody);
		}

		/// <summary>
		/// Empty input or a conversion exception gives an empty string. The exception is logged and
		/// not rethrown, so Proceed carries on.
		/// </summary>
		private string ConvertRtfToText(RTF.CRtfProcessor processor, string rtf)
		{
			string text = string.Empty;

			try
			{
				if (string.IsNullOrEmpty(rtf))
				{
					return text;
				}

				processor.PutRTF(rtf);
				text = processor.GetText();
			}
			catch (Exception ex)
			{
				m_context.AgentLogFile.LogException(ex, "Failed to convert RTF pure text representation.");
			}

			return text;
		}
	}
}

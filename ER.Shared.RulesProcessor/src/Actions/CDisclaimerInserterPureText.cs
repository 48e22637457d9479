/*
 * Inserts plain-text top and bottom disclaimers by rebuilding the whole body as one string. Both
 * templates are loaded through one reused text object. The body is then checked for existing
 * copies, which may be removed or cause the new copy to be skipped. The result is the top
 * disclaimer, then the body, with the bottom disclaimer either appended or spliced in at the reply
 * position. Nothing is written when both templates produce empty text. When both end up skipped,
 * the body is still written so that any removals persist.
 */
using System;
using System.Text;
using ER.Shared.Settings;
using ER.Shared.Settings.Actions;
using ER.Shared.Placeholders;
using ER.Shared.RulesProcessor.Support;

using ER.Shared.RulesProcessor.Text;
using ER.Shared.HtmlDom;
using ER.Shared.RulesProcessor.Html;
using ER.Shared.AD;
using ER.Shared.RulesProcessor.Utils;

using ER.Shared.RulesProcessor.Services;
using ER.Shared.RulesProcessor.Parser;

using ER.Shared.TextProcessors;

namespace ER.Shared.RulesProcessor.Actions
{
	public class CDisclaimerInserterPureText : CDisclaimerInserter
	{
		#region public region

		public CDisclaimerInserterPureText(IRulesProcessorContext context, CRuleActionInsertDisclaimer action, IMessage message):
			base(context, action, message)
		{
		}

		public override void Proceed()
		{
			string strTop = "";
			string strBottom = "";

			AD.UserAdData senderAdData = m_context.Cache.GetUser(m_message.Sender.Address, m_context.AgentLogFile);

			CDisclaimerTextPureText text = new CDisclaimerTextPureText(m_context.AgentLogFile);
			// The same object loads both templates. Only the bottom load can add the marker.
			text.DemoMarker = m_context.DemoMarkers.PlainTextMarker;

			if (m_action.TextTemplates.Top.Visible)
			{
				text.AddDemoMarker = false;

				text.Load(
					m_action.TextTemplates.Top.ParserReadyTemplateText, 
					senderAdData, 
					m_message, 
					m_context.Services );

				strTop = text.Value;
			}

			// This block also runs with the bottom template hidden when demo markers are on and
			// not ignored. The empty template then yields just the marker output.
			if(m_action.TextTemplates.Bottom.Visible || ((m_context.DemoMarkers.AddMarkers) && (!IgnoreMarkers)))
			{
				text.AddDemoMarker = m_context.DemoMarkers.AddMarkers && (!IgnoreMarkers);

				string template = "";
				if (m_action.TextTemplates.Bottom.Visible)
				{
					template = m_action.TextTemplates.Bottom.ParserReadyTemplateText;
				}

				text.Load(
					template, 
					senderAdData, 
					m_message, 
					m_context.Services );
				strBottom = text.Value;
			}

			// Neither template produced text, so the body is left untouched and not even read.
			if ((strTop.Length < 1) && (strBottom.Length < 1))
			{
				return;
			}

			string strOldBodText = CMessageBody.MessageBodyRead( m_message );

			if (this.CheckIfDisclaimerExists(strOldBodText, strTop))
			{
				m_context.AgentLogFile.LogInfoMessage("Top text disclaimer already exists in the message body.");

				if (m_action.Options.Top.RemoveExistingDisclaimer)
				{
					m_context.AgentLogFile.LogInfoMessage("Removing old top text disclaimer.");
					var p = new CTextProcessor();
					p.PutText(strOldBodText);
					p.RemoveText(strTop, true, true);
					strOldBodText = p.GetText();
				}

				if (m_action.Options.Top.DoNotInsertIfAlreadyExists)
				{
					strTop = "";
				}
			}

			// This check sees the body after any top removal, unlike the HTML inserter, which
			// always checks the original text.
			if (this.CheckIfDisclaimerExists(strOldBodText, strBottom))
			{
				m_context.AgentLogFile.LogInfoMessage("Bottom text disclaimer already exists in the message body.");

				if (m_action.Options.Bottom.RemoveExistingDisclaimer)
				{
					m_context.AgentLogFile.LogInfoMessage("Removing old bottom text disclaimer.");
					var p = new CTextProcessor();
					p.PutText(strOldBodText);
					p.RemoveText(strBottom, true, true);
					strOldBodText = p.GetText();
				}

				if (m_action.Options.Bottom.DoNotInsertIfAlreadyExists)
				{
					strBottom = "";
				}
			}

			// Both disclaimers were dropped as duplicates. The body is still written because it
			// may have had old copies removed.
			if ((strTop.Length < 1) && (strBottom.Length < 1))
			{
				//overriting all message body
				CMessageBody.MessageBodyWrite( m_message, strOldBodText );
				return;
			}
			//insert all disclaimers to message body
			StringBuilder strNewText = new StringBuilder();

			// The top disclaimer always goes at the very start of the new text, ahead of the body.
			if (strTop.Length > 0)
			{
				strNewText.Append(strTop);

				if (m_action.Options.IsMultiDisclaimer)
				{
					strNewText.Append("\n");
				}
			}

			if (strBottom.Length > 0)
			{
				int positionToInsert = -1;

				if (m_action.Options.Bottom.InsertOptions == CDisclaimerOptionsBottom.EnumInsertOption.insertAfterResponse)
				{
					positionToInsert = this.FindReplyTextPosition(strOldBodText);

					if (positionToInsert >= 0)
					{
						m_context.AgentLogFile.LogInfoMessage("Disclaimer will be inserted directly after response text.", C2Common.EnumC2LogFileLevel.ll_Detailed);
					}
				}

				if (positionToInsert < 0)
				{
					strNewText.Append(strOldBodText);
					if (m_action.Options.IsMultiDisclaimer)
					{
						strNewText.Append("\n");
					}

					strNewText.Append(strBottom);
				}
				else
				{
					// This splits the body at the reply position. For "Hi\nThanks\n> old" with
					// position 10, left is "Hi\nThanks\n" and right is "> old", and the bottom
					// disclaimer goes between them.
					string left = strOldBodText.Substring(0, positionToInsert);
					string right = strOldBodText.Substring(positionToInsert);

					strNewText.Append(left);

					if (m_action.Options.IsMultiDisclaimer)
					{
						strNewText.Append("\n");
					}

					strNewText.Append(strBottom);
					strNewText.Append(right);
				}
			}
			else
			{
				// With no bottom disclaimer, the result is the top disclaimer followed by the
				// unchanged body.
				strNewText.Append(strOldBodText);
			}

			CMessageBody.MessageBodyWrite( m_message, strNewText.ToString() );
		}
		#endregion
		#region private region

		private int FindReplyTextPosition(string strBody)
		{
			CServiceDisclaimerPositionFinder service = m_context.Services.GetService<CServiceDisclaimerPositionFinder>();
			var r = service.FindInPureText(m_context.AgentLogFile, strBody);

			if (r == null)
			{
				m_context.AgentLogFile.LogInfoMessage("Failed to find PureText disclaimer position.");
				return -1;
			}

			string strDesc = r.Description.Replace('\n', ' ');
			m_context.AgentLogFile.LogInfoMessage(String.Format("PureText disclaimer position found: {0}, '{1}'", r.Position, strDesc),
				C2Common.EnumC2LogFileLevel.ERROR);
			return r.Position;
		}

		private bool CheckIfDisclaimerExists(string strBody, string strDisclaimer)
		{
			CServiceDisclaimerFinder service = this.GetDisclaimerFinderService();
			if (service == null)
			{
				return false;
			}

			return service.FindPureText(strDisclaimer, strBody);
		}

		#endregion
	}
}

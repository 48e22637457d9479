/*
 * Inserts HTML disclaimers into a message body. Top and bottom disclaimers always go through
 * AddTopAndBottomDisclaimers, and when a left or right template is visible,
 * AddDisclaimersWithTable also wraps the body in a table row. Edits live in one of two places: the
 * m_strHtmlCurrent string, or a DOM that GetDomDocument builds lazily from that string. Once
 * m_document exists, Proceed takes its result from the DOM, so string edits must come before a DOM
 * is built, or the DOM must be dropped afterwards. Existence checks always read the unmodified
 * m_strHtmlOriginal.
 */
using System;
using System.Text;
using ER.Shared.Html;
using ER.Shared.HtmlDom;
using ER.Shared.Placeholders;
using ER.Shared.RulesProcessor.Html;
using ER.Shared.RulesProcessor.Parser;
using ER.Shared.RulesProcessor.Services;
using ER.Shared.Common;
using ER.Shared.RulesProcessor.Support;
using ER.Shared.RulesProcessor.Utils;
using ER.Shared.Settings.Actions;
using ER.Shared.TextProcessors;

namespace ER.Shared.RulesProcessor.Actions
{
	public class CDisclaimerInserterHtml : CDisclaimerInserter
	{
		public CDisclaimerInserterHtml(IRulesProcessorContext context, CRuleActionInsertDisclaimer action, IMessage message) :
			base(context, action, message)
		{
			// The image container exists only under Exchange. Otherwise it stays null, no template
			// images are collected, and nothing is attached at the end of Proceed.
			if (context.RunningUnderExchange)
			{
				m_contentImages = new CContentImagesContainer();
			}
		}

		/// <summary>
		/// Calling this method triggers main disclaimer proceeding
		/// </summary>
		public override void Proceed()
		{
			// The original text is kept apart from the working copy. It serves as the baseline for
			// every "already exists" check and for the final changed-or-not test.
			m_strHtmlOriginal = CMessageBody.MessageBodyRead(m_message);
			m_strHtmlCurrent = m_strHtmlOriginal;

			// Either side column being visible selects the table path. That path also runs the top
			// and bottom insertion first, so no disclaimer type is lost.
			bool addDisclaimersWithTable = (m_action.HtmlTemplates.Right.Visible || m_action.HtmlTemplates.Left.Visible);

			if (addDisclaimersWithTable)
			{
				AddDisclaimersWithTable();
			}
			else
			{
				AD.UserAdData senderAdData = m_context.Cache.GetUser(m_message.Sender.Address, m_context.AgentLogFile);
				AddTopAndBottomDisclaimers(senderAdData);
			}
			

			string strResult;
			// A DOM, if one was built and not dropped, holds the latest edits. Otherwise the
			// string copy does.
			if (m_document != null)
			{
				strResult = m_document.ToString();
			}
			else
			{
				strResult = m_strHtmlCurrent;
			}

			// The body is written back only when the result is non-empty and differs from the
			// original. This also covers removals of old disclaimers when nothing new was
			// inserted.
			if (!String.IsNullOrEmpty(strResult) & strResult != m_strHtmlOriginal)
			{
				CMessageBody.MessageBodyWrite(m_message, strResult);
				m_context.AgentLogFile.LogInfoMessage("Disclaimers inserted into the message.");
			}
			else
			{
				m_context.AgentLogFile.LogInfoMessage("No disclaimers generated. Message was not modified.");
			}

			// Collected images are added as attachments in both outcomes of the body check above.
			if (m_contentImages != null)
			{
				m_message.Attachments.Add(m_contentImages.GetAllItems());
			}
		}

		/// <summary>
		/// Top and bottom are loaded first and inserted afterwards. Bottom is inserted before top
		/// because the bottom's string insertion edits m_strHtmlCurrent, and that edit would be
		/// ignored once the top insertion had created the DOM.
		/// </summary>
		private void AddTopAndBottomDisclaimers(AD.UserAdData senderAdData)
		{
			m_context.AgentLogFile.LogInfoMessage("Loading top and bottom disclaimers.", C2Common.EnumC2LogFileLevel.ll_Detailed);

			string strHtmlTop = "";

			string strHtmlBottom = "";

			CDisclaimerTextHtml disclaimer = new CDisclaimerTextHtml(m_context.HexHtmlEntities, m_context.AgentLogFile);
			// One disclaimer object serves both templates. The marker text is set once here, and
			// AddDemoMarker decides per load whether it is used.
			disclaimer.DemoMarker = m_context.DemoMarkers.HtmlMarker;

			if (m_action.HtmlTemplates.Top.Visible)
			{
				m_context.AgentLogFile.LogInfoMessage("Loading top html disclaimer template", C2Common.EnumC2LogFileLevel.ll_Detailed);
				// The demo marker is never added to the top disclaimer. Only the bottom block can
				// carry it.
				disclaimer.AddDemoMarker = false;

				// Each template gets its own image container. Its images move into m_contentImages
				// only if that disclaimer is actually going to be inserted.
				CContentImagesContainer contentImages = new CContentImagesContainer();
				disclaimer.Load(m_action.HtmlTemplates.Top.TemplateText, m_action.HtmlTemplates.Top.TemplateFilePath, 
					senderAdData, m_message, m_context.RunningUnderExchange ? contentImages : null, m_context.Services);

				// The check runs against the original body, so a removal already applied to
				// m_strHtmlCurrent does not affect detection.
				if (CheckIfDisclaimerExists(m_strHtmlOriginal, disclaimer.Value))
				{
					m_context.AgentLogFile.LogInfoMessage("Top HTML disclaimer already exists in the message body.");
					if (m_action.Options.Top.RemoveExistingDisclaimer)
					{
						m_context.AgentLogFile.LogInfoMessage("Removing old top HTML disclaimer.");
						// The removal works on the current text, so it keeps edits made so far.
						CHtmlProcessor p = new CHtmlProcessor();
						p.PutHtml(m_strHtmlCurrent);
						p.RemoveContent(disclaimer.Value);
						m_strHtmlCurrent = p.GetHtml();
					}

					if (!m_action.Options.Top.DoNotInsertIfAlreadyExists)
					{
						strHtmlTop = disclaimer.Value;

						if (m_contentImages != null)
						{
							m_contentImages.AddItems(contentImages.GetAllItems());
						}
					}
				}
				else
				{
					strHtmlTop = disclaimer.Value;
					if (m_contentImages != null)
					{
						m_contentImages.AddItems(contentImages.GetAllItems());
					}
				}
			}

			// This block also runs with the bottom template hidden when demo markers are on and
			// not ignored. The template text then stays empty, so the loaded value carries the
			// demo marker.
			if (m_action.HtmlTemplates.Bottom.Visible || ((m_context.DemoMarkers.AddMarkers) && (!IgnoreMarkers)))
			{
				disclaimer.AddDemoMarker = m_context.DemoMarkers.AddMarkers && (!IgnoreMarkers);

				string templateBottom = "";
				if (m_action.HtmlTemplates.Bottom.Visible)
				{
					templateBottom = m_action.HtmlTemplates.Bottom.TemplateText;
				}

				m_context.AgentLogFile.LogInfoMessage("Loading bottom html disclaimer template", C2Common.EnumC2LogFileLevel.ll_Detailed);

				CContentImagesContainer contentImages = new CContentImagesContainer();
				disclaimer.Load(templateBottom, m_action.HtmlTemplates.Bottom.TemplateFilePath, 
					senderAdData, m_message, m_context.RunningUnderExchange ? contentImages : null, m_context.Services);

				// As with the top, detection uses m_strHtmlOriginal. Removing an old top
				// disclaimer therefore cannot hide or reveal a bottom one.
				if (CheckIfDisclaimerExists(m_strHtmlOriginal, disclaimer.Value))
				{
					m_context.AgentLogFile.LogInfoMessage("Bottom HTML disclaimer already exists in the message body.");
					if (m_action.Options.Bottom.RemoveExistingDisclaimer)
					{
						m_context.AgentLogFile.LogInfoMessage("Removing old bottom HTML disclaimer.");
						CHtmlProcessor p = new CHtmlProcessor();
						p.PutHtml(m_strHtmlCurrent);
						p.RemoveContent(disclaimer.Value);
						m_strHtmlCurrent = p.GetHtml();
					}

					if (!m_action.Options.Bottom.DoNotInsertIfAlreadyExists)
					{
						strHtmlBottom = disclaimer.Value;

						if (m_contentImages != null)
						{
							m_contentImages.AddItems(contentImages.GetAllItems());
						}
					}
				}
				else
				{
					strHtmlBottom = disclaimer.Value;
					if (m_contentImages != null)
					{
						m_contentImages.AddItems(contentImages.GetAllItems());
					}
				}
			}



			// Returning here still leaves any removals in m_strHtmlCurrent, and Proceed will write
			// those back.
			if (String.IsNullOrEmpty(strHtmlTop) && String.IsNullOrEmpty(strHtmlBottom))
			{
				m_context.AgentLogFile.LogInfoMessage("Both top and bottom disclaimers are empty. Message was not modified.");
				return;
			}

			if (strHtmlBottom.Length > 0)
			{
				m_context.AgentLogFile.LogInfoMessage(String.Format("Bottom disclaimer location: {0}", m_action.Options.Bottom.InsertOptions.ToString()));
				// A value of -1 means no reply position, which leads to insertion before the
				// message end tag.
				int positionToInsert = -1;

				if (m_action.Options.Bottom.InsertOptions == CDisclaimerOptionsBottom.EnumInsertOption.insertAfterResponse)
				{
					positionToInsert = this.FindReplyTextPosition(m_strHtmlCurrent);

					if (positionToInsert >= 0)
					{
						m_context.AgentLogFile.LogInfoMessage("Bottom disclaimer will be inserted directly after response text.", C2Common.EnumC2LogFileLevel.ll_Detailed);
					}
				}

				m_context.AgentLogFile.LogInfoMessage(String.Format("Bottom disclaimer insert position: {0}/{1}", positionToInsert, m_strHtmlCurrent.Length), C2Common.EnumC2LogFileLevel.ll_Detailed);

				if (positionToInsert >= 0)
				{
					// The position is a character index into m_strHtmlCurrent. For example, 120 in
					// a 500-character body puts the disclaimer at index 120 and shifts the
					// remaining 380 characters after it. No DOM exists yet, so GetDomDocument will
					// later load the edited string.
					StringBuilder sb = new StringBuilder(m_strHtmlCurrent);
					sb.Insert(positionToInsert, strHtmlBottom);
					m_strHtmlCurrent = sb.ToString();
				}
				else
				{
					// The DOM is built from the current text, which includes any removals made
					// above.
					CHtmlDocumentEx document = this.GetDomDocument();
					var tagEnd = document.MessageEndTag;

					m_context.AgentLogFile.LogInfoMessage("Inserting disclaimer before end tag.", C2Common.EnumC2LogFileLevel.ll_Detailed);

					if (m_action.Options.IsMultiDisclaimer)
					{
						// In multi-disclaimer mode, a line break separates the bottom disclaimer
						// from the content before it.
						strHtmlBottom = "<BR>" + strHtmlBottom;
					}

					if (tagEnd != null)
					{
						document.InsertBefore(tagEnd, new CHtmlFragmentText(strHtmlBottom, 0, 0));
					}
					else
					{
						m_context.AgentLogFile.LogInfoMessage("Failed to find html document end tag. Inserting disclaimer at very end.");

						StringBuilder sb = new StringBuilder(m_strHtmlCurrent);
						// The DOM built just above holds no edits, so dropping it loses nothing
						// and makes the string the result.
						sb.Append("<BR>" + strHtmlBottom);
						m_strHtmlCurrent = sb.ToString();
						m_document = null;
					}
				}
			}

			// The top disclaimer always goes through the DOM. If the bottom path dropped the DOM,
			// GetDomDocument rebuilds it from the string that already contains the bottom
			// disclaimer.
			if (strHtmlTop.Length > 0)
			{
				CHtmlDocumentEx document = this.GetDomDocument();
				var tagStart = document.MessageStartTag;

				if (m_action.Options.IsMultiDisclaimer)
				{
					// In multi-disclaimer mode, a trailing break separates the top disclaimer from
					// the body. In the fallback below, a second break is then added.
					strHtmlTop = strHtmlTop + "<BR>";
				}

				if (tagStart != null)
				{
					document.InsertAfter(tagStart, new CHtmlFragmentText(strHtmlTop, 0, 0));
				}
				else
				{

					m_context.AgentLogFile.LogErrorMessage("Failed to find html document start tag. Inserting disclaimer at very begining.");

					StringBuilder sb = new StringBuilder(document.ToString());
					sb.Insert(0, strHtmlTop + "<BR>");
					m_strHtmlCurrent = sb.ToString();
					// The text is taken from the DOM, so a DOM edit made earlier is kept when the
					// document is dropped and later rebuilt from m_strHtmlCurrent.
					m_document = null;
				}
			}
		}

		/// <summary>
		/// The top and bottom disclaimers are inserted first. The table pieces are then placed
		/// directly after the start tag and directly before the end tag, so the top and bottom
		/// disclaimers end up inside the middle cell together with the existing body. Resulting
		/// order: start tag, table open, optional left cell, middle cell with body, optional right
		/// cell, table close, end tag.
		/// </summary>
		private void AddDisclaimersWithTable()
		{
			AD.UserAdData senderAdData = m_context.Cache.GetUser(m_message.Sender.Address, m_context.AgentLogFile);
			this.AddTopAndBottomDisclaimers(senderAdData);

			m_context.AgentLogFile.LogInfoMessage("Loading left and right disclaimers.", C2Common.EnumC2LogFileLevel.ll_Detailed);

			string strHtmlLeft = "";
			string strHtmlRight = "";

			CDisclaimerTextHtml disclaimer = new CDisclaimerTextHtml(m_context.HexHtmlEntities, m_context.AgentLogFile);
			// Side columns never get a demo marker, and no marker text is set on this object.
			disclaimer.AddDemoMarker = false;

			if (m_action.HtmlTemplates.Left.Visible)
			{
				m_context.AgentLogFile.LogInfoMessage("Loading left html disclaimer template", C2Common.EnumC2LogFileLevel.ll_Detailed);
				var contentImages = new CContentImagesContainer();

				disclaimer.Load(m_action.HtmlTemplates.Left.TemplateText, m_action.HtmlTemplates.Left.TemplateFilePath, 
					senderAdData, m_message, m_context.RunningUnderExchange ? contentImages : null, m_context.Services);

				// Unlike top and bottom, an existing side disclaimer is looked for only when
				// DoNotInsertIfAlreadyExists is set, and old copies are never removed.
				if (m_action.Options.Left.DoNotInsertIfAlreadyExists
					&& this.CheckIfDisclaimerExists(m_strHtmlOriginal, disclaimer.Value))
				{
					m_context.AgentLogFile.LogInfoMessage("Left html disclaimer already exists in the message body.");
				}
				else
				{
					strHtmlLeft = disclaimer.Value;
					if (m_contentImages != null)
					{
						m_contentImages.AddItems(contentImages.GetAllItems());
					}
				}
			}

			if (m_action.HtmlTemplates.Right.Visible)
			{
				m_context.AgentLogFile.LogInfoMessage("Loading right html disclaimer template", C2Common.EnumC2LogFileLevel.ll_Detailed);
				var contentImages = new CContentImagesContainer();

				disclaimer.Load(m_action.HtmlTemplates.Right.TemplateText, m_action.HtmlTemplates.Right.TemplateFilePath, 
					senderAdData, m_message, m_context.RunningUnderExchange ? contentImages : null, m_context.Services);

				if (m_action.Options.Right.DoNotInsertIfAlreadyExists
					&& this.CheckIfDisclaimerExists(m_strHtmlOriginal, disclaimer.Value))
				{
					m_context.AgentLogFile.LogInfoMessage("Right html disclaimer already exists in the message body.");
				}
				else
				{
					strHtmlRight = disclaimer.Value;
					if (m_contentImages != null)
					{
						m_contentImages.AddItems(contentImages.GetAllItems());
					}
				}
			}

			// Returning here keeps the top and bottom results already applied.
			if (String.IsNullOrEmpty(strHtmlLeft) && String.IsNullOrEmpty(strHtmlRight))
			{
				m_context.AgentLogFile.LogInfoMessage("Both left and right disclaimers are empty");
				return;
			}

			// If the top/bottom step fell back to string edits and dropped the DOM, this reparses
			// m_strHtmlCurrent. Without both tags, the table is skipped entirely.
			CHtmlDocumentEx document = this.GetDomDocument();
			if (document.MessageStartTag == null)
			{
				m_context.AgentLogFile.LogInfoMessage("Failed to find html document start tag.");
				return;
			}

			if (document.MessageEndTag == null)
			{
				m_context.AgentLogFile.LogInfoMessage("Failed to find html document end tag.");
				return;
			}

			//prepend a table with proper tags and some disclaimers

			var t = document.InsertAfter(document.MessageStartTag, new CTextFragmentCommon("<table><tr>"));
			if (strHtmlLeft.Length > 0)
			{
				t = document.InsertAfter(t, new CTextFragmentCommon("<td>"));
				t = document.InsertAfter(t, new CTextFragmentCommon(strHtmlLeft));
				t = document.InsertAfter(t, new CTextFragmentCommon("</td>"));
			}

			// This opens the middle cell, which encloses everything up to the end tag.
			t = document.InsertAfter(t, new CTextFragmentCommon("<td>"));

			// The chain restarts at the end tag. The closing cell fragment goes before it, and the
			// right cell and table close follow that fragment.
			t = document.InsertBefore(document.MessageEndTag, new CTextFragmentCommon("</td>"));
			if (strHtmlRight.Length > 0)
			{
				t = document.InsertAfter(t, new CTextFragmentCommon("<td>"));
				t = document.InsertAfter(t, new CTextFragmentCommon(strHtmlRight));
				t = document.InsertAfter(t, new CTextFragmentCommon("</td>"));
			}

			t = document.InsertAfter(t, new CTextFragmentCommon("</tr></table>"));
		}

		/// <summary>
		/// Returns the character index found by the position-finder service, or -1 when the service
		/// finds nothing.
		/// </summary>
		private int FindReplyTextPosition(string strBody)
		{
			CServiceDisclaimerPositionFinder service = m_context.Services.GetService<CServiceDisclaimerPositionFinder>();
			var r = service.FindInHtml(m_context.AgentLogFile, strBody);

			if (r == null)
			{
				m_context.AgentLogFile.LogInfoMessage("Failed to find HTML disclaimer position.");
				return -1;
			}

			string strDesc = r.Description.Replace('\n', ' ');
			m_context.AgentLogFile.LogInfoMessage(String.Format("HTML disclaimer position found: {0}, '{1}'", r.Position, strDesc),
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

			return service.FindHtml(strDisclaimer, strBody);
		}

		/// <summary>
		/// This method triggers document initialization if it has not been created yet
		/// </summary>
		private CHtmlDocumentEx GetDomDocument()
		{
			// The DOM is built at most once, from the text current at that moment. String edits
			// made later are not seen unless m_document is reset to null.
			if (m_document == null)
			{
				m_document = new CHtmlDocumentEx();
				m_document.Load(m_strHtmlCurrent);
			}

			return m_document;
		}

		private CContentImagesContainer m_contentImages = null;
		private CHtmlDocumentEx m_document = null;

		private string m_strHtmlOriginal = "";
		private string m_strHtmlCurrent = "";
	}
}

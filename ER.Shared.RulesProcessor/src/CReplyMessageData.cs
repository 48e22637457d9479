/*
 * Mutable container for the parts of a reply message: subject, body, body format, inline content
 * images, attachments, sender, recipients, and an action for the original message. Every property
 * is a plain get/set pair over a private field, with no validation and no copying, so callers
 * share whatever objects they assign. Subject and Body start as empty strings, Format starts as
 * HTML, and Recipients starts as an empty list. ContentImages, Attachments and Sender start as
 * null, so readers must check them or assign them first.
 */
using System.Collections.Generic;

using ER.Shared.RulesProcessor.Parser;

using ER.Shared.Common;

namespace ER.Shared.RulesProcessor
{
    #region CReplyMessageData
    /***************************************************/
    public class CReplyMessageData
    {
        #region Public interface
        /***********************************************/
        public
        string
        Subject {
            get {
                return m_strSubject;
            }
            set {
                m_strSubject = value;
            }
        }

        /***********************************************/
        public
        string
        Body {
            get {
                return m_strBody;
            }
            set {
                m_strBody = value;
            }
        }

        /***********************************************/
        public
        EnumMailFormat
        Format {
            get {
                return m_format;
            }
            set {
                m_format = value;
            }
        }

        /***********************************************/
        public
        CContentImagesContainer
        ContentImages {
            get {
                return m_contentImages;
            }
            set {
                m_contentImages = value;
            }
        }

        /***********************************************/
        public
        CStringVector
        Attachments {
            get {
                return m_attachments;
            }
            set {
                m_attachments = value;
            }
        }

        /***********************************************/
        public
        CSenderDesc
        Sender {
            get {
                return m_sender;
            }
            set {
                m_sender = value;
            }
        }

        /***********************************************/
        public
        List<CRecipientDesc>
        Recipients {
            get {
                return m_recipients;
            }
            set {
                m_recipients = value;
            }
        }

        /***********************************************/
        public
        EnumOriginalMessageAction
        OriginalMessageAction {
            get {
                return m_enumOriginalMessageAction;
            }
            set {
                m_enumOriginalMessageAction = value;
            }
        }
        #endregion

        #region Private attributes
        private string m_strSubject = "";
        private string m_strBody = "";
        private EnumMailFormat m_format = EnumMailFormat.HTML;
        /// <summary>
        /// Stays null until a caller assigns a container; no default instance is created.
        /// </summary>
        private CContentImagesContainer m_contentImages;

        /// <summary>
        /// Also null by default, unlike Recipients, so reading Attachments on a fresh instance
        /// gives null rather than an empty vector.
        /// </summary>
        private CStringVector m_attachments;

        private CSenderDesc m_sender;
        /// <summary>
        /// Created up front so callers can add recipients straight away; the setter can still
        /// replace it, including with null.
        /// </summary>
        private List<CRecipientDesc> m_recipients = new List<CRecipientDesc>();

        /// <summary>
        /// Not initialised explicitly, so it holds the enum's zero value until set.
        /// </summary>
        private EnumOriginalMessageAction m_enumOriginalMessageAction;
        #endregion
    }
    #endregion
}

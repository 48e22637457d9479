/*
 * Values a placeholder by its runtime type: the constructor registers one private Proceed overload
 * per placeholder class with a multimethod container, and the public Proceed resets the result to
 * an empty string before dispatching to the matching overload. Each handler reads sender directory
 * data, the message or a service from the parser parameters and overwrites the single shared
 * result field with a string or image value. Callers must call Proceed and then read Result, which
 * holds only the value of the latest call. The private helpers supply sender attributes, recipient
 * addresses, formatted text, HTML links and rotating file picks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using C2Common.Multimethods;
using ER.Shared.AD;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.RulesProcessor.Services;
using QRCoder;

namespace ER.Shared.RulesProcessor.Parser
{
    /// <summary>
    /// Values the placeholders of a template from the sender's directory data, the message and
    /// the services (counters, rotating objects, QR images). A placeholder this calculator does
    /// not know, or whose data is missing, gets an empty string.
    /// </summary>
    public class CPlaceholderValueCalculator : IPlaceholderValueCalculator
    {
        /// <summary>
        /// Source of the sender's directory data, the message being processed and the services
        /// container; set once in the constructor.
        /// </summary>
        private readonly CParserParams m_params;
        /// <summary>
        /// Maps each concrete placeholder type to the overload that values it.
        /// </summary>
        private readonly CMethodsContainer<IPlaceholderDesc> m_methods = new CMethodsContainer<IPlaceholderDesc>();
        /// <summary>
        /// Overwritten by each Proceed call; a handler that returns early leaves the empty string
        /// set at the start of Proceed.
        /// </summary>
        private IPlaceholderValue m_result;

        public CPlaceholderValueCalculator(CParserParams sParams)
        {
            m_params = sParams;
            // Each entry binds the private overload taking that concrete type; an overload written
            // below but not added here is never reached by dispatch.
            m_methods.Add(new CMethodPtr<CPlaceholderSenderProperty, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderSenderEmailAsLink, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderSenderWebPageAsLink, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderSenderPhoto, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderMessageSubject, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderMessageID, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderMessageTime, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderMessageAttachmentFilename, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderMessageAttachmentsFilenames, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderMessageAttachmentsFilenamesAsLinks, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderOriginalSender, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderOriginalRecipient, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderOriginalSubject, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderRecipientAddress, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderRecipientShort, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderDateTime, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderDateTimeGeneric, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderCounter, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderUniqueNumber, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderRotatingText, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderRotatingImage, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderQRCode, IPlaceholderDesc>(Proceed));
            m_methods.Add(new CMethodPtr<CPlaceholderSendingServerName, IPlaceholderDesc>(Proceed));
        }

        public void Proceed(IPlaceholderDesc placeholder)
        {
            // The reset comes before dispatch so that handlers returning early (no photo, no file,
            // empty QR text, empty link value) give an empty string rather than the previous
            // placeholder's value.
            m_result = new CPlaceholderValueString(string.Empty);
            m_methods.Invoke(placeholder);
        }

        public IPlaceholderValue Result
        {
            // Null until the first Proceed call.
            get { return m_result; }
        }

        #region Sender
        private void Proceed(CPlaceholderSenderProperty placeholder)
        {
            // DisplayName is passed as the directory attribute name to look up.
            SetText(SenderProperty(placeholder.DisplayName), placeholder.Formatting);
        }

        private void Proceed(CPlaceholderSenderEmailAsLink placeholder)
        {
            string strAddress = SenderProperty("mail");
            // When the directory has no mail attribute, the message sender's SMTP address is used
            // instead; if that is empty too, SetLink leaves the empty result.
            if (strAddress.Length == 0 && m_params.Message != null && m_params.Message.Sender != null)
                strAddress = m_params.Message.Sender.Address.SmtpAddress;
            // The href gets the raw address, while the link text gets the formatted address, which
            // SetLink escapes.
            SetLink("mailto:" + strAddress, CTextFormattingChanger.Proceed(strAddress, placeholder.Formatting), strAddress);
        }

        private void Proceed(CPlaceholderSenderWebPageAsLink placeholder)
        {
            string strUrl = SenderProperty("wWWHomePage");
            SetLink(strUrl, CTextFormattingChanger.Proceed(strUrl, placeholder.Formatting), strUrl);
        }

        /// <summary>
        /// The directory photo is written once to a file named after its content.
        /// </summary>
        private void Proceed(CPlaceholderSenderPhoto placeholder)
        {
            // Only a binary value counts as a photo; a missing attribute or a value of another
            // type gives the empty result.
            ADValueBinary photo = m_params.SenderData == null ? null : m_params.SenderData.Properties.FindValue("thumbnailPhoto") as ADValueBinary;
            if (photo == null)
                return;

            string strFolder = Path.Combine(Path.GetTempPath(), "SenderPhotos");
            Directory.CreateDirectory(strFolder);
            // The name is the SHA-1 of the photo bytes as hex with the dashes of
            // BitConverter.ToString removed, e.g. "AB-CD-…" becomes "ABCD…", so the same photo
            // maps to the same file and is written only once.
            string strPath = Path.Combine(strFolder, BitConverter.ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(photo.Value)).Replace("-", "") + ".jpg");
            if (!File.Exists(strPath))
                File.WriteAllBytes(strPath, photo.Value);
            m_result = new CPlaceholderValueImage(strPath);
        }
        #endregion

        #region Message
        private void Proceed(CPlaceholderMessageSubject placeholder)
        {
            // Requires m_params.Message; unlike the email-link handler, this one makes no null
            // check.
            SetText(m_params.Message.Subject, placeholder.Formatting);
        }

        private void Proceed(CPlaceholderMessageID placeholder)
        {
            SetText(m_params.Message.MessageID, placeholder.Formatting);
        }

        private void Proceed(CPlaceholderMessageTime placeholder)
        {
            // Uses the message time and the placeholder's format string, with no text formatting
            // applied.
            m_result = new CPlaceholderValueString(m_params.Message.MessageTime.ToString(placeholder.Format));
        }

        private void Proceed(CPlaceholderMessageAttachmentFilename placeholder)
        {
            // Reads Attachments rather than ProcessedAttachments and joins the names with ", ",
            // e.g. "a.pdf, b.doc".
            m_result = new CPlaceholderValueString(string.Join(", ", m_params.Message.Attachments.Select(a => a.FileName)));
        }

        private void Proceed(CPlaceholderMessageAttachmentsFilenames placeholder)
        {
            // OnlyName gives the file name and OnlyPath the path; any other mode gives both, e.g.
            // "a.pdf (C:\x\a.pdf)". Each attachment goes on its own line.
            IEnumerable<string> names = m_params.Message.ProcessedAttachments.Select(a =>
                placeholder.Mode == CPlaceholderMessageAttachmentsFilenames.EnumMode.OnlyName ? a.FileName
                : placeholder.Mode == CPlaceholderMessageAttachmentsFilenames.EnumMode.OnlyPath ? a.FilePath
                : string.Format("{0} ({1})", a.FileName, a.FilePath));
            SetText(string.Join(Environment.NewLine, names), placeholder.Formatting);
        }

        private void Proceed(CPlaceholderMessageAttachmentsFilenamesAsLinks placeholder)
        {
            IEnumerable<string> links = m_params.Message.ProcessedAttachments.Select(a => string.Format("<a href=\"{0}\">{1}</a>",
                new Uri(a.FilePath).AbsoluteUri, C2Common.CHtmlHelpers.EscapeHtmlEntities(CTextFormattingChanger.Proceed(a.FileName, placeholder.Formatting))));
            m_result = new CPlaceholderValueString(string.Join("<br />", links), EnumMailFormat.HTML);
        }

        /// <summary>
        /// The message being processed is the original one: its sender, recipient and subject.
        /// </summary>
        private void Proceed(CPlaceholderOriginalSender placeholder)
        {
            // Unformatted; empty when the message has no sender.
            m_result = new CPlaceholderValueString(m_params.Message.Sender == null ? string.Empty : m_params.Message.Sender.Address.SmtpAddress);
        }

        private void Proceed(CPlaceholderOriginalRecipient placeholder)
        {
            // The same list as the recipient-address placeholder, but without text formatting.
            m_result = new CPlaceholderValueString(string.Join("; ", RecipientAddresses()));
        }

        private void Proceed(CPlaceholderOriginalSubject placeholder)
        {
            SetText(m_params.Message.Subject, placeholder.Formatting);
        }

        private void Proceed(CPlaceholderRecipientAddress placeholder)
        {
            SetText(string.Join("; ", RecipientAddresses()), placeholder.Formatting);
        }

        /// <summary>
        /// The part of each recipient's address before the '@'.
        /// </summary>
        private void Proceed(CPlaceholderRecipientShort placeholder)
        {
            SetText(string.Join("; ", RecipientAddresses().Select(a => a.Split('@')[0])), placeholder.Formatting);
        }

        private void Proceed(CPlaceholderSendingServerName placeholder)
        {
            SetText(Environment.MachineName, placeholder.Formatting);
        }
        #endregion

        #region Date, counters, rotating objects, QR code
        private void Proceed(CPlaceholderDateTime placeholder)
        {
            // Uses the current local time, not the message time; the generic placeholder below
            // does the same.
            m_result = new CPlaceholderValueString(DateTime.Now.ToString(placeholder.Format));
        }

        private void Proceed(CPlaceholderDateTimeGeneric placeholder)
        {
            m_result = new CPlaceholderValueString(DateTime.Now.ToString(placeholder.Format));
        }

        private void Proceed(CPlaceholderCounter placeholder)
        {
            CServiceCounters counters = m_params.Services.GetService<CServiceCounters>();
            long nValue;
            // Every call increments a counter, so each occurrence of the placeholder consumes a
            // number; a reset mode not listed here uses the counter that is never reset.
            switch (placeholder.ResetMode)
            {
                case CPlaceholderCounter.EnumResetMode.daily: nValue = counters.IncrementDaily(); break;
                case CPlaceholderCounter.EnumResetMode.monthly: nValue = counters.IncrementMonthly(); break;
                case CPlaceholderCounter.EnumResetMode.annually: nValue = counters.IncrementAnnually(); break;
                default: nValue = counters.IncrementWithoutReset(); break;
            }
            m_result = new CPlaceholderValueString(nValue.ToString());
        }

        private void Proceed(CPlaceholderUniqueNumber placeholder)
        {
            // Draws from the unique counter, which also increments on every call.
            SetText(m_params.Services.GetService<CServiceCounters>().IncrementUnique().ToString(), placeholder.Formatting);
        }

        private void Proceed(CPlaceholderRotatingText placeholder)
        {
            string strFile = RotatingFile(placeholder.FolderPath, placeholder.FileMask, placeholder.SearchInSubfolders,
                placeholder.WorkingMode == CPlaceholderRotatingText.EnumWorkingMode.modeSequential);
            // With no matching file, the result stays empty.
            if (strFile != null)
                SetText(File.ReadAllText(strFile), placeholder.Formatting);
        }

        private void Proceed(CPlaceholderRotatingImage placeholder)
        {
            string strFile = RotatingFile(placeholder.FolderPath, placeholder.FileMask, placeholder.SearchInSubfolders,
                placeholder.WorkingMode == CPlaceholderRotatingImage.EnumWorkingMode.modeSequential);
            if (strFile != null)
                m_result = new CPlaceholderValueImage(strFile);
        }

        /// <summary>
        /// The QR code holds the template with its placeholders filled; an image made for the same
        /// text before is taken from the QR images service.
        /// </summary>
        private void Proceed(CPlaceholderQRCode placeholder)
        {
            // The QR template is rendered with the same parameters, so placeholders inside it are
            // filled before the text is encoded.
            CParserPureText parser = new CParserPureText();
            parser.Proceed(placeholder.QRCodeTemplate, m_params);
            string strText = parser.Result;
            if (string.IsNullOrEmpty(strText))
                return;

            CServiceQRImages images = m_params.Services.GetService<CServiceQRImages>();
            // The service is keyed by the rendered text, so identical text reuses the stored
            // image.
            CQRItemContainer item = images.GetQRItem(strText);
            if (item == null)
            {
                // Encodes at error correction level M with the placeholder's version, renders a
                // PNG with modules of Scale pixels (zero or less becomes 1), decodes it and scales
                // it to a PhisicalSize square. All of these images are disposed when the block
                // ends, so AddQRItem has the scaled image only for the duration of that call.
                using (QRCodeGenerator generator = new QRCodeGenerator())
                using (QRCodeData data = generator.CreateQrCode(strText, QRCodeGenerator.ECCLevel.M, false, false, QRCodeGenerator.EciMode.Default, placeholder.Version))
                using (MemoryStream stream = new MemoryStream(new PngByteQRCode(data).GetGraphic(Math.Max(1, placeholder.Scale))))
                using (Image image = Image.FromStream(stream))
                using (Image scaled = CImageSizeChanger.ScaleImage(image, new Size(placeholder.PhisicalSize, placeholder.PhisicalSize)))
                {
                    item = images.AddQRItem(strText, scaled);
                }
            }
            m_result = new CPlaceholderValueImage(item.ImagePath);
        }
        #endregion

        #region Helpers
        private string SenderProperty(string strLdapName)
        {
            // A missing sender record or attribute gives an empty string rather than null.
            IADValue value = m_params.SenderData == null ? null : m_params.SenderData.Properties.FindValue(strLdapName);
            return value == null ? string.Empty : value.ToString();
        }

        private List<string> RecipientAddresses()
        {
            List<string> addresses = new List<string>();
            // Keeps the recipients in message order.
            m_params.Message.Recipients.ForEach(person => addresses.Add(person.Address.SmtpAddress));
            return addresses;
        }

        private void SetText(string strValue, EnumTextualPlaceholderFormatting formatting)
        {
            m_result = new CPlaceholderValueString(CTextFormattingChanger.Proceed(strValue, formatting));
        }

        private void SetLink(string strUrl, string strText, string strValue)
        {
            // An empty value leaves the empty result, so no link with an empty href or text is
            // produced.
            if (string.IsNullOrEmpty(strValue))
                return;
            m_result = new CPlaceholderValueString(string.Format("<a href=\"{0}\">{1}</a>", strUrl, C2Common.CHtmlHelpers.EscapeHtmlEntities(strText)), EnumMailFormat.HTML);
        }

        /// <summary>
        /// One of the files matching the mask ("*.png; *.gif"): in turn (the sequential counter of
        /// the folder) or at random.
        /// </summary>
        private string RotatingFile(string strFolder, string strMask, bool bSubfolders, bool bSequential)
        {
            if (!Directory.Exists(strFolder))
                return null;
            // "*.png; *.gif" splits into "*.png" and " *.gif", which are then trimmed; Distinct
            // drops files matched by more than one mask so that none counts twice in the pick.
            string[] files = strMask.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).SelectMany(mask =>
                Directory.GetFiles(strFolder, mask.Trim(), bSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)).Distinct().ToArray();
            if (files.Length == 0)
                return null;
            // Sorting gives a fixed order across calls, so the sequential counter walks the files
            // in the same order each time.
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            // The counter is kept per folder path and taken modulo the file count, e.g. counter 7
            // with 3 files picks index 1; the random pick lies in 0 to count−1.
            int nIndex = bSequential
                ? m_params.Services.GetService<CServiceSeqentialObjectCounters>().GetCounterValue(strFolder) % files.Length
                : s_random.Next(files.Length);
            return files[nIndex];
        }

        /// <summary>
        /// One Random shared by all instances.
        /// </summary>
        private static readonly Random s_random = new Random();
        #endregion
    }
}

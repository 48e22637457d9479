/*
 * Wraps a server-side text control so that plain text or RTF can be loaded into it and the content
 * read back as RTF or HTML. Every public operation hands a private method ending in
 * "_TXControlPart", with its argument, to one CTXTextControlCaller, so all work on the control
 * runs through that caller. Results come back through the caller's ReturnValue. The constructor
 * creates the control the same way, and Dispose releases the control before the caller.
 */
namespace ER.Shared.RulesProcessor
{
    using TXTextControl;

    public class CTXControlRtfConverter : System.IDisposable
    {
        ///////////////////////////////////////////////
        // Members
        private ServerTextControl m_control;
        private Common.CTXTextControlCaller m_caller;

        ///////////////////////////////////////////////
        // Construction
        public CTXControlRtfConverter()
        {
            m_caller = new Common.CTXTextControlCaller();
            m_caller.ExecuteAction(CTXControlRtfConverter_TXControlPart, null);
        }

        /// <summary>
        /// Runs through the caller from the constructor. m_control stays null until this has run,
        /// and PutRTF checks for that.
        /// </summary>
        private object CTXControlRtfConverter_TXControlPart (object param)
        {
            m_control = new ServerTextControl("YOUR-TX-TEXT-CONTROL-LICENSE-KEY");
            m_control.Create();
            return null;
        }

        ///////////////////////////////////////////////
        // Operations
        public void PutText (string text)
        {
            m_caller.ExecuteAction(PutText_TXControlPart, text);
        }

        private object PutText_TXControlPart(object text)
        {
            // Clearing first makes the new text replace the previous content instead of being
            // added to it.
            m_control.ResetContents();
            m_control.Text = (string)text;
            return null;
        }

        /// <summary>
        /// Null or empty RTF, or a control that was never created, leaves the current content
        /// unchanged.
        /// </summary>
        public void PutRTF(string strRTF)
        {
            if (m_control == null)
                return;

            if (string.IsNullOrEmpty(strRTF))
                return;

            m_caller.ExecuteAction(PutRTF_TXControlPart, strRTF);
        }

        private object PutRTF_TXControlPart(object strRTF)
        {
            m_control.ResetContents();

            // With the selection at position 0 on the emptied control, the loaded RTF becomes the
            // whole document.
            m_control.Selection.Start = 0;
            m_control.Selection.Load((string)strRTF, StringStreamType.RichTextFormat);

            return null;
        }

        public string GetRTF()
        {
            m_caller.ExecuteAction(GetRTF_TXControlPart, null);
            // The RTF text is taken from the caller's ReturnValue once ExecuteAction has returned.
            return (string)m_caller.ReturnValue;
        }

        public string GetRTF_TXControlPart(object param)
        {
            string strRtf = string.Empty;
            m_control.Save(out strRtf, StringStreamType.RichTextFormat);
            return strRtf;
        }

        public string GetHtml()
        {
            m_caller.ExecuteAction(GetHtml_TXControlPart, null);
            return (string)m_caller.ReturnValue;
        }

        private object GetHtml_TXControlPart(object param)
        {
            string strHtml = string.Empty;
            m_control.Save(out strHtml, StringStreamType.HTMLFormat);
            return strHtml;
        }

        public void Dispose()
        {
            // The control is released through the caller before the caller itself is disposed.
            m_caller.ExecuteAction(Dispose_TXControlPart, null);
            m_caller.Dispose();
        }

        private object Dispose_TXControlPart(object param)
        {
            m_control.Dispose();
            return null;
        }
    }
}

// Stand-in for TXTextControl.StringStreamType, SaveSettings, ImageSaveMode and InputPosition, from a
// commercial server text control library that no registry serves; only the members the code calls.
namespace TXTextControl
{
    /// <summary>
    /// The formats a ServerTextControl loads and saves. InternalUnicodeFormat is this stand-in's
    /// own: the text with its fields (id, name) as XML.
    /// </summary>
    public enum StringStreamType
    {
        InternalUnicodeFormat,
        RichTextFormat,
        HTMLFormat
    }

    public enum ImageSaveMode
    {
        SaveAsData
    }

    public class SaveSettings
    {
        public ImageSaveMode ImageSaveMode { get; set; }
    }

    /// <summary>
    /// A position in the control's text, from 0.
    /// </summary>
    public class InputPosition
    {
        public InputPosition(int textPosition)
        {
            TextPosition = textPosition;
        }

        public int TextPosition { get; private set; }
    }
}

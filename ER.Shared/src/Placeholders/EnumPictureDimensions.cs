/*
 * Lists the ways a picture's size can be set, each with Description text for display; Original,
 * the zero value, keeps the size unchanged.
 */
using System.ComponentModel;

namespace ER.Shared.Placeholders
{
    public enum EnumPictureDimensions
    {
        [Description("Original dimensions")]
        Original,
        [Description("Adjust width to specified value (adjust height proportionally)")]
        AdjustWidth,
        [Description("Adjust height to specified value (adjust width proportionally)")]
        AdjustHeight,
        [Description("Adjust width and height to specified values")]
        AdjustWidthAndHeight
    }

}

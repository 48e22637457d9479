/*
 * Lets an inline collection be bound to a TextBlock through the attached property InlinesExt. Each
 * new value that reaches the property, whether through SetInlinesExt or a binding, triggers the
 * change callback. That callback replaces all of the TextBlock's inlines with the new sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using EVVEREL.Patterns;

namespace SolraBex.Controls.AttachedProperties
{
    /// <summary>
    /// Provides access to textblock properties (inlines) for situationd where inline content needs to be data bound.
    /// </summary>
    public static class TextBlockProperties
    {
        private static readonly string m_strNotSupportedException = "This property can only be set on a textblock.";

        /// <summary>
        /// Checks value before element, so when both are null the error names value. A
        /// non-TextBlock element is rejected before anything is stored.
        /// </summary>
        public static void SetInlinesExt(DependencyObject element, IEnumerable<Inline> value)
        {
            Ensure.ParamNotNull(value, "value");
            Ensure.ParamNotNull(element, "element");

            //Make sure this is put on a textblock
            if (!(element is TextBlock))
            {
                throw new NotSupportedException(m_strNotSupportedException);
            }

            element.SetValue(InlinesExtProperty, value);
        }

        public static IEnumerable<Inline> GetInlinesExt(DependencyObject element)
        {
            Ensure.ParamNotNull(element, "element");

            // Returns the stored sequence, not the TextBlock's live Inlines, so edits made to
            // Inlines directly do not show up here.
            return (IEnumerable<Inline>)element.GetValue(InlinesExtProperty);
        }

        public static readonly DependencyProperty InlinesExtProperty
            = DependencyProperty.RegisterAttached("InlinesExt", typeof(IEnumerable<Inline>), typeof(TextBlockProperties),
            new PropertyMetadata(new Inline[0], OnChangeInlinesExtProperty));

        private static void OnChangeInlinesExtProperty(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = source as TextBlock;
            // This check is needed as well as the one in SetInlinesExt, because a binding or a
            // direct SetValue reaches this callback without going through that method.
            if (textBlock == null)
            {
                throw new NotSupportedException(m_strNotSupportedException);
            }

            try
            {
                ModifyInlines(textBlock, e.NewValue as IEnumerable<Inline>);
            }
            catch (Exception)
            {

            }
        }

        private static void ModifyInlines(TextBlock textBlock, IEnumerable<Inline> inlines)
        {
            // A null value, or one that is not a sequence of inlines, leaves the current inlines
            // in place instead of clearing them.
            if (inlines == null || textBlock == null)
            {
                return;
            }

            textBlock.Inlines.Clear();
            textBlock.Inlines.AddRange(inlines);
        }
    }
}

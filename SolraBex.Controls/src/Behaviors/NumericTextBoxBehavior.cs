/*
 * Restricts a TextBox to digit input by checking keystrokes, text input and paste commands before
 * the TextBox acts on them. Whatever fails a check is blocked by setting Handled. OnAttached
 * subscribes the handlers and OnDetaching removes the same ones, so the behaviour can be attached
 * and removed at runtime. Focusing the box selects all of its text, so typing replaces the current
 * number.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Microsoft.Xaml.Behaviors;

namespace SolraBex.Controls.Behaviors
{
    public class NumericTextBoxBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            try
            {
                base.OnAttached();

                // Subscribe to events.
                AssociatedObject.PreviewKeyDown += new KeyEventHandler(OnPreviewKeyDown);
                AssociatedObject.PreviewTextInput += new TextCompositionEventHandler(OnPreviewTextInput);
                AssociatedObject.GotFocus += new RoutedEventHandler(OnGotFocus);
                CommandManager.AddPreviewExecutedHandler(AssociatedObject, new ExecutedRoutedEventHandler(OnPreviewRoutedEventExecute));
            }
            catch (Exception)
            {

            }
        }

        protected override void OnDetaching()
        {
            try
            {
                base.OnDetaching();

                // Unsubscribe fro events.
                AssociatedObject.PreviewKeyDown -= new KeyEventHandler(OnPreviewKeyDown);
                AssociatedObject.PreviewTextInput -= new TextCompositionEventHandler(OnPreviewTextInput);
                AssociatedObject.GotFocus -= new RoutedEventHandler(OnGotFocus);
                CommandManager.RemovePreviewExecutedHandler(AssociatedObject, new ExecutedRoutedEventHandler(OnPreviewRoutedEventExecute));
            }
            catch (Exception)
            {

            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                AssociatedObject.SelectAll();
            }
            catch (Exception)
            {

            }
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Space is swallowed here; every other key passes on to text input, where the
                // parse check below decides.
                e.Handled = (e.Key == Key.Space);
            }
            catch(Exception)
            {

            }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Empty compositions are let through untouched.
                if (string.IsNullOrEmpty(e.Text))
                {
                    return;
                }

                long temp;
                // Uses default integer parsing, so a typed "7" passes, while a single "-" or "a"
                // fails to parse and is blocked.
                e.Handled = !Int64.TryParse(e.Text, out temp);
            }
            catch(Exception)
            {

            }
        }

        private void OnPreviewRoutedEventExecute(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Other commands, such as Cut or Undo, are left alone.
                if (e.Command != ApplicationCommands.Paste)
                {
                    return;
                }

                if (Clipboard.ContainsText() == false)
                {
                    return;
                }


                var strText = Clipboard.GetText();
                if (string.IsNullOrEmpty(strText))
                {
                    return;
                }

                long temp;
                // Only the clipboard text is checked, not the merged result, so pasting "12" into
                // "34" is allowed while "1a", a sign or spaces block the whole paste.
                e.Handled = !Int64.TryParse(strText, System.Globalization.NumberStyles.None, null, out temp);
            }
            catch (Exception)
            {

            }
        }
    }
}

/*
 * Builds a WPF context menu with one item per field, showing the field's name and description as a
 * tooltip. A click is reported through OnFieldSelected with the clicked item's field.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EVVEREL.LogicSentenceControl.View
{
    public class FieldSelectedEventArgs : EventArgs
    {
        public FieldSelectedEventArgs(Field field)
        {
            FieldSelected = field;
        }

        public Field FieldSelected { get; private set; }
    }

    /// <summary>
    /// Menu of the fields a row may use; choosing one raises OnFieldSelected.
    /// </summary>
    public class ContextMenuFields : ContextMenu
    {
        public event EventHandler<FieldSelectedEventArgs> OnFieldSelected;

        public ContextMenuFields(FieldsCollection fields)
        {
            foreach (Field field in fields.GetAllFields())
            {
                // Tag keeps the field so the click handler can get it back from the sender.
                var menuItem = new MenuItem { Header = field.Name, ToolTip = field.Description, Tag = field };
                menuItem.Click += OnMenuItemClick;
                Items.Add(menuItem);
            }
        }

        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            // Nothing is raised when no handler is attached. The casts hold because the handler is
            // attached only to the MenuItems built above, each with a Field as its Tag.
            OnFieldSelected?.Invoke(this, new FieldSelectedEventArgs((Field)((MenuItem)sender).Tag));
        }
    }
}

/*
 * A TextBox that selects all of its text when it gets focus by keyboard or mouse, or is
 * double-clicked. All three handlers are registered with handledEventsToo true, so they run even
 * when the base TextBox has already handled the event. The mouse-down handler focuses the box
 * itself and swallows the click, so the caret does not clear the selection made on focus.
 */
namespace gartavo.ui
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// Класс TextBox, обеспечивающий его выделение при клике.
    /// </summary>
    public class ClickSelectTextBox : TextBox
    {
        /// <summary>
        /// Устанавливаются события. 
        /// </summary>
        public ClickSelectTextBox()
        {
            AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);
            AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler(SelectAllText), true);
            AddHandler(MouseDoubleClickEvent, new RoutedEventHandler(SelectAllText), true);
        }

        /// <summary>
        /// Замещение события предварительного нажатия при фокусировании на TextBox.
        /// </summary>
        private static void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
        {
            // The click may land on an inner element of the TextBox template, so the visual tree
            // is walked up until the owning TextBox is found, or the walk runs out at the root.
            DependencyObject textBoxParent = e.OriginalSource as UIElement;

            while (textBoxParent != null && !(textBoxParent is TextBox))
            {
                textBoxParent = VisualTreeHelper.GetParent(textBoxParent);
            }

            if (textBoxParent != null)
            {
                TextBox textBox = (TextBox)textBoxParent;

                // Only the first click into an unfocused box is swallowed. Clicks in a box that
                // already has focus place the caret normally.
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Замещение события фокусирования на TextBox.
        /// </summary>
        private static void SelectAllText(object sender, RoutedEventArgs e)
        {
            // OriginalSource is used so that only events raised by a TextBox select text. Any
            // other source is ignored through the null check.
            TextBox textBox = e.OriginalSource as TextBox;

            textBox?.SelectAll();
        }
    }
}

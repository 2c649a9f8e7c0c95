/*
 * Makes the Enter key in this control's text boxes act like Tab. It moves focus to the next
 * element, then brings focus back to the same box with the caret near the end.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Power
{
    /// <summary>
    /// Interaction logic for InrushCurveControl.xaml
    /// </summary>
    public partial class InrushCurveControl : UserControl
    {
        public InrushCurveControl()
        {
            InitializeComponent();
        }

        private void TextBoxEnterValue_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var TextBox= (TextBox)sender;

            if (e.Key == Key.Enter)
            {
                // simulate TAB key pressed
                var r = new TraversalRequest(FocusNavigationDirection.Next);
                // MoveFocus is called on the control, not on the box, so focus briefly leaves the
                // box. Focus() then returns it, so the user stays in the same field.
                MoveFocus(r);
                TextBox.Focus();
                // The caret goes before the last character. For "230" SelectionStart is 2; for
                // empty text Math.Max keeps it at 0 instead of -1.
                TextBox.SelectionStart = Math.Max(0, TextBox.Text.Length-1);
                TextBox.SelectionLength = 0;
            }
        }
    }
}

/*
 * Hosts the editor for a string parameter model and keeps non-ASCII characters out of it. Typed
 * text and pasted text both go through the same character check, and any offending input is
 * rejected before it reaches the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Torbetor.Multicam.Configuration.UIEngine.Models;

using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using UserControl = System.Windows.Controls.UserControl;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    /// <summary>
    /// Interaction logic for UnlabelledStringParameterView.xaml
    /// </summary>
    public partial class UnlabelledStringParameterView : UserControl
    {
        public UnlabelledStringParameterView(StringParameterModel model)
        {
            // The model becomes the binding source for the markup loaded next.
            DataContext = model;
            InitializeComponent();

            Control.PreviewTextInput += OnPreviewTextInput;
            DataObject.AddPastingHandler(Control, OnPaste);
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Only pastes that carry text, allowing converted formats, are checked; others pass
            // through unchanged.
            var isText = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);
            if (isText)
            {
                var text = e.SourceDataObject.GetData(DataFormats.Text) as string;
                if (ContainsForbiddenChars(text))
                {
                    // Cancels the entire paste, not just the offending characters.
                    e.CancelCommand();
                }
            }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (ContainsForbiddenChars(e.Text))
            {
                // Marking the event handled keeps the typed text out of the control.
                e.Handled = true;
            }
        }

        private bool ContainsForbiddenChars(string s)
        {
            foreach (var ch in s)
            {
                // Compares UTF-16 code units against the ASCII range, so 'e' (101) passes while
                // 'é' (233) is rejected.
                if (ch > 127)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Lets the hosting layout place this control in its tab order.
        /// </summary>
        public void SetNavigationTabIndex(int index)
        {
            Control.TabIndex = index;
        }
    }
}

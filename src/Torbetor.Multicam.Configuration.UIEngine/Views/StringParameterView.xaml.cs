/*
 * Edits a StringParameterModel while allowing only ASCII text. Typed input and pasted text are
 * both checked for any character above code 127, and offending input is rejected as a whole. The
 * model becomes the DataContext before InitializeComponent, and the input hooks are attached
 * afterwards because the named Control exists only once the XAML has loaded.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Torbetor.Multicam.Configuration.UIEngine.Models;

namespace Torbetor.Multicam.Configuration.UIEngine.Views
{
    /// <summary>
    /// Interaction logic for StringParameterView.xaml
    /// </summary>
    public partial class StringParameterView
    {
        public StringParameterView(StringParameterModel model)
        {
            DataContext = model;

            InitializeComponent();

            Control.PreviewTextInput +=OnPreviewTextInput;

            DataObject.AddPastingHandler(Control, OnPaste);
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Auto-conversion is on, so data held in other convertible text formats is checked
            // too.
            bool isUnicodeText = e.SourceDataObject.GetDataPresent(DataFormats.Text, true);

            if (isUnicodeText)
            {
                string text = e.SourceDataObject.GetData(DataFormats.Text) as string;

                if (ContainsForbiddenChars(text))
                {
                    e.CancelCommand();
                }
            }
        }

        private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (ContainsForbiddenChars(e.Text))
            {
                e.Handled = true;
            }
        }

        private bool ContainsForbiddenChars(string s)
        {
            foreach (char c in s)
            {
                // For example, "café" is rejected because é has code 233.
                if (c > 127)
                {
                    return true;
                }
            }

            return false;
        }

        public override void SetNavigationTabIndex(int index)
        {
            Control.TabIndex = index;
        }
    }
}

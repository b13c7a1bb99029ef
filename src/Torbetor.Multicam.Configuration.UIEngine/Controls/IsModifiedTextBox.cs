/*
 * Text box with the same bindable IsModified flag as the integer spin box, defaulting to false and
 * never changed by the control itself, so a style or binding can mark fields that were edited.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Controls
{
    public class IsModifiedTextBox : TextBox
    {
        public static readonly DependencyProperty IsModifiedProperty;

        static IsModifiedTextBox()
        {
            IsModifiedProperty = DependencyProperty.Register(
               "IsModified",
               typeof(bool),
               typeof(IsModifiedTextBox),
               new PropertyMetadata(false));

            // Without this override the control would keep using the standard TextBox default
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(IsModifiedTextBox),
                new FrameworkPropertyMetadata(typeof(IsModifiedTextBox)));
        }

        #region Properties

        public bool IsModified
        {
            get { return (bool)GetValue(IsModifiedProperty); }
            set { SetValue(IsModifiedProperty, value); }
        }

        #endregion
    }
}

/*
 * Integer spin box that carries an extra bindable bool flag, IsModified, which defaults to false.
 * The control itself never changes the flag, so whatever binds or sets it decides when a value
 * counts as modified.
 */
using System.Windows;
using TORBETOR.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Controls
{
    public class IsModifiedIntegerUpDown : IntegerUpDown
    {
        public static readonly DependencyProperty IsModifiedProperty;

        static IsModifiedIntegerUpDown()
        {
            IsModifiedProperty = DependencyProperty.Register(
               "IsModified",
               typeof(bool),
               typeof(IsModifiedIntegerUpDown),
               new PropertyMetadata(false));

            // Makes WPF look up a default style keyed to this type rather than the base spin box's
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(IsModifiedIntegerUpDown),
                new FrameworkPropertyMetadata(typeof(IsModifiedIntegerUpDown)));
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

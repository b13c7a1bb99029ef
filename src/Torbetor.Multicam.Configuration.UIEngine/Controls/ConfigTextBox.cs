/*
 * A TextBox that exposes IsModified and IsVolatile as boolean dependency properties, false by
 * default, so its style can show a parameter's edited and volatile states; it resolves its default
 * style by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Controls
{
    /// <summary>
    /// One full TextBox usable for a string parameter
    /// </summary>
    public class ConfigTextBox : TextBox
    {
        public static readonly DependencyProperty IsModifiedProperty;
        public static readonly DependencyProperty IsVolatileProperty;

        static ConfigTextBox ()
        {
            IsModifiedProperty = DependencyProperty.Register ( "IsModified", typeof ( bool ), typeof ( ConfigTextBox ), new PropertyMetadata ( false ) );
            IsVolatileProperty = DependencyProperty.Register ( "IsVolatile", typeof ( bool ), typeof ( ConfigTextBox ), new PropertyMetadata ( false ) );
            // Without this override the control would take the stock TextBox default style instead
            // of one defined for ConfigTextBox.
            DefaultStyleKeyProperty.OverrideMetadata ( typeof ( ConfigTextBox ), new FrameworkPropertyMetadata ( typeof ( ConfigTextBox ) ) ) ;
        }

        public bool IsModified
        {
            get { return ( bool ) GetValue ( IsModifiedProperty ); }
            set { SetValue ( IsModifiedProperty, value ); }
        }

        public bool IsVolatile
        {
            get { return ( bool ) GetValue ( IsVolatileProperty ); }
            set { SetValue ( IsVolatileProperty, value ); }
        }
    }
}

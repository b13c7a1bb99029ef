/*
 * A ComboBox that carries two boolean flags, IsModified and IsVolatile, as dependency properties,
 * so styles and bindings can react to a parameter's edited and volatile states; both flags default
 * to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Controls
{
    public class ConfigComboBox : ComboBox
    {
        public static readonly DependencyProperty IsModifiedProperty;
        public static readonly DependencyProperty IsVolatileProperty;

        static ConfigComboBox ()
        {
            IsModifiedProperty = DependencyProperty.Register ( "IsModified", typeof ( bool ), typeof ( ConfigComboBox ), new PropertyMetadata ( false ) );
            IsVolatileProperty = DependencyProperty.Register ( "IsVolatile", typeof ( bool ), typeof ( ConfigComboBox ), new PropertyMetadata ( false ) );
            // Overriding the default style key makes WPF look for a default style keyed to
            // ConfigComboBox rather than reusing the stock ComboBox style.
            DefaultStyleKeyProperty.OverrideMetadata ( typeof ( ConfigComboBox ), new FrameworkPropertyMetadata ( typeof ( ConfigComboBox ) ) ) ;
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

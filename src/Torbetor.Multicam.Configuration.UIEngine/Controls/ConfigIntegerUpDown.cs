/*
 * Extends IntegerUpDown with the same IsModified and IsVolatile boolean dependency properties as
 * the other config controls, both false by default, and gives it a default style key of its own
 * type.
 */
using System.Windows;
using System.Windows.Input;
using TORBETOR.Controls;

namespace Torbetor.Multicam.Configuration.UIEngine.Controls
{
    public class ConfigIntegerUpDown : IntegerUpDown
    {
        public static readonly DependencyProperty IsModifiedProperty;
        public static readonly DependencyProperty IsVolatileProperty;

        static ConfigIntegerUpDown ()
        {
            IsModifiedProperty = DependencyProperty.Register ( "IsModified", typeof ( bool ), typeof ( ConfigIntegerUpDown ), new PropertyMetadata ( false ) );
            IsVolatileProperty = DependencyProperty.Register ( "IsVolatile", typeof ( bool ), typeof ( ConfigIntegerUpDown ), new PropertyMetadata ( false ) );
            DefaultStyleKeyProperty.OverrideMetadata ( typeof ( ConfigIntegerUpDown ), new FrameworkPropertyMetadata ( typeof ( ConfigIntegerUpDown ) ) );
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

        public ConfigIntegerUpDown ()
        {
            // Spinner is read when Loaded fires, not in the constructor. The handler runs again on
            // every later Loaded. Local mode keeps Tab order scoped to Spinner's own subtree, and
            // focus leaves it after its last element.
            Loaded += (sender, args) =>
                KeyboardNavigation.SetTabNavigation(Spinner, KeyboardNavigationMode.Local);
        }
    }
}

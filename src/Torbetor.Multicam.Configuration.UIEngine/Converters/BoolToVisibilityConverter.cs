/*
 * One-way converter from bool to Visibility: true gives Visible, false gives Collapsed, and
 * ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace Torbetor.Multicam.Configuration.UIEngine.Converters {

    public class BoolToVisibilityConverter : IValueConverter {
        
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture) {

            try { 

                // Unboxing throws NullReferenceException for null and InvalidCastException for any
                // non-bool value, and only those two are caught.
                bool input = (bool)value;
                return input ? 
                    Visibility.Visible :
                    Visibility.Collapsed;
            
            } catch(Exception e) when (e is InvalidCastException || e is NullReferenceException) {
                // Both bad inputs hide the element instead of failing the binding.
                return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture) {

            throw new NotSupportedException();
        }
    }
}

using System;
using System.Net;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace Torbetor.Multicam.Configuration.UIEngine.Converters {

    public class IntToIPAddressStringConverter : IValueConverter {

        /// <summary>
        /// Converts an integer to ip string
        /// </summary>
        /// <param name="value">The integer value to convert</param>
        /// <param name="targetType">Parameter value not used</param>
        /// <param name="parameter">Parameter value not used</param>
        /// <param name="culture">Parameter value not used</param>
        /// <returns>A string containing the ip value</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture) {

            try {

                // Bytes are taken in machine byte order, so on little-endian hardware 0x0100007F
                // gives 127.0.0.1.
                int inputInt = (int)value;
                return new IPAddress(
                        BitConverter.GetBytes(inputInt)
                    ).ToString();

            } catch(InvalidCastException) {
                // A value that is not an int shows as 0.0.0.0.
                return IPAddress.Any.ToString();
            } catch(FormatException) {
                // This branch returns an int, not a string.
                return 0;
            }
        }

        /// <summary>
        /// Converts an ip string to integer
        /// </summary>
        /// <param name="value">The ip string to parse</param>
        /// <param name="targetType">Parameter value not used</param>
        /// <param name="parameter">Parameter value not used</param>
        /// <param name="culture">Parameter value not used</param>
        /// <returns>The converted integer</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture) {
            
            try {
                
                string inputString = (string)value;
                var splitValuesStr = inputString.Split('.');
                var splitValuesInt = (
                    from x in splitValuesStr select byte.Parse(x)
                ).ToArray();

                // Needs at least four parts; "10.0.0.1.5" reads only the first four, and "10.0.1"
                // throws and yields 0. Byte order mirrors Convert, so the round trip keeps the
                // value.
                return BitConverter.ToInt32(splitValuesInt, 0);

            } catch(Exception) {
                // Null, non-string or malformed input all give 0, which Convert shows as 0.0.0.0.
                return 0;
            }
        }
    }
}

/*
 * Holds the parameter category bit flags and the helpers that turn between category names and
 * combined flag values. GetValues lists every category name, and BuildFlags parses a list of names
 * back into one or-ed ParameterCategory. Unknown names are logged through NLog and add no bits.
 * AllFlags combines every defined category.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NLog;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public class ParameterCategories
    {
        [Flags]
        public enum ParameterCategory
        {
            /// <summary>
            /// Each value must stay a distinct single bit, so that the values can be or-ed.
            /// </summary>
            Server = 16,//0x10
            Channels = 32,//0x20
            Network = 64,//0x40
            Monitoring = 128,//0x80
            Protocol = 256,//0x100
            Gpi = 512,//0x200
            Operation = 1024,//0x400
        }

        /// <summary>
        /// Or-s every defined member: 0x10 through 0x400 combine to 0x7F0 (2032).
        /// </summary>
        internal static ParameterCategory AllFlags
        {
            get
            {
                ParameterCategory[] allValues = (ParameterCategory[])Enum.GetValues(typeof(ParameterCategory));
                return allValues.Aggregate((a, b) => a | b);
            }
        }

        /// <summary>
        /// Returns each category name once, in ascending value order, starting with "Server".
        /// </summary>
        internal static ReadOnlyCollection<string> GetValues()
        {
            var allValues = (ParameterCategory[])Enum.GetValues(typeof(ParameterCategory));
            var allStrings = (from x in allValues select x.ToString()).ToList();

            return allStrings.AsReadOnly();
        }

        /// <summary>
        /// Parses each name and or-s the bits. The seed 0 makes an empty list yield 0, which has no
        /// named member. For example, ["Gpi", "Network"] gives 512 | 64 = 576.
        /// </summary>
        internal static ParameterCategory BuildFlags(IEnumerable<string> categories)
        {
            var flags = categories.Select( x => ParseFlag(x)).Aggregate(0, (a, b) => a | b);
            return (ParameterCategory)flags;
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here and also accepts numbers and comma lists, so
        /// "Server, Gpi" returns 528. An unparsable string logs a warning and returns 0, which
        /// leaves the or-ed result unchanged.
        /// </summary>
        static int ParseFlag(string input)
        {
            ParameterCategory value;
            
            if (Enum.TryParse(input, out value))
            {
                return (int)value;
            }
            else
            {
                _logger.Warn("ParameterCategories.ParseFlag(): unrecognized flag: " + input);
                return 0;
            }
        }

        /// <summary>
        /// Logger named for this class, used only for unrecognized-flag warnings.
        /// </summary>
        private static Logger _logger = LogManager.GetCurrentClassLogger();
    }
}

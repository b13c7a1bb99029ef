/*
 * Checks whether a string is a dotted IPv4 address in two steps. A regular expression checks the
 * shape, and each octet is then parsed as a byte.
 */
using System;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    /// <summary>
    /// String validator
    /// </summary>
    class StringIPAddressValidator 
    {
        public bool Validate(string s)
        {
            try
            {
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("^\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}\\.\\d{1,3}$");
                // A null string makes Matches throw, and the catch below turns that into false.
                System.Text.RegularExpressions.MatchCollection matches = regex.Matches(s);
                if (matches.Count == 0)
                    return false;
                else
                {
                    var numericStr = s.Split('.');
                    // The pattern allows up to three digits, so "300" gets past it. byte.Parse
                    // then throws OverflowException for that octet, and the method returns false.
                    var vals = numericStr.Select(x => byte.Parse(x)).ToArray<byte>();
                    if (vals.Length != 4)
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

    }
}

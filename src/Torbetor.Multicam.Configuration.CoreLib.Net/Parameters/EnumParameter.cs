/*
 * Describes the choices of an enum parameter. EnumValue pairs an Enum member with its display text
 * and defines equality over both. EnumParameterMetadata extends ParameterMetadata<Enum> with the
 * resolved enum type, a display string and the allowed EnumValue list that ParameterFactory builds
 * from raw metadata.
 */
using System;
using System.Collections.ObjectModel;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    public class EnumValue
    {
        public Enum Value { get; set; }
        public string Display { get; set; }

        public override bool Equals(object obj)
        {
            // The exact type test means an instance of a derived class never compares equal.
            return ((obj.GetType() == typeof(EnumValue)) && Equals((EnumValue)obj));
        }

        /// <summary>
        /// Two instances are equal when both values are null or Equals, and their display strings
        /// match exactly. AreValuesEqual below ignores Display.
        /// </summary>
        public bool Equals(EnumValue e)
        {
            if ((object.ReferenceEquals(Value, e.Value)) || ((Value != null) && (Value.Equals(e.Value))))
            {
                if (Display == e.Display)
                {
                    return true;
                }
            }

            return false;
        }

        public bool AreValuesEqual(EnumValue e)
        { 
            if ((object.ReferenceEquals(Value, e.Value)) || ((Value != null) && (Value.Equals(e.Value))))
            {
               return true;
            }

            return false;
        }

        /// <summary>
        /// Hashes the display text joined with the value's hash as text, so equal instances hash
        /// alike. For example, Display "A" with a value hash of 5 hashes the string "A5".
        /// </summary>
        public override int GetHashCode()
        {
            var s = this.Display +(this.Value != null ? this.Value.GetHashCode().ToString() : "");
            return s.GetHashCode();  
        }
    }


    public class EnumParameterMetadata : ParameterMetadata<Enum>
    {
        public Type EnumType { get; set; }
        public string Display { get; set; }
        public Collection<EnumValue> AllowedValues { get; set; }
    }
}

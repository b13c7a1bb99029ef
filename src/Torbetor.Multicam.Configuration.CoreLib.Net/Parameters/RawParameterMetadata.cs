/*
 * Describes a raw parameter's type and constraints as first read. It holds a Type name ("bool",
 * "integer", "string" or "enum"), a Default, and per-kind fields: Min/Max/Step, MaxLength,
 * TrueAllowed/FalseAllowed, or EnumType with its allowed values. IsOfType and CheckValueType let
 * RawParameter and ParameterFactory confirm that Default and Value have the expected CLR type. The
 * enum helpers resolve EnumType to an enum in this library's namespace and turn int codes into
 * defined members of it.
 */
using System;
using System.Collections.ObjectModel;
using NLog;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    class RawParameterMetadata
    {
        /// <summary>
        /// An allowed enum choice as an int code plus display text, which ParameterFactory converts
        /// into an EnumValue.
        /// </summary>
        public class RawEnumValue
        {
            public int Value {get;set;}
            public string Display { get; set;}
        }
        public String Type { get; set; }
        public StateType State { get; set; }
        public object Default { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }
        public int Step { get; set; }
        public string EnumType { get; set; }
        public string Display { get; set; }
        public Collection<RawEnumValue> AllowedValues { get; set;   }
        public bool TrueAllowed { get; set; }
        public bool FalseAllowed { get; set; }
        public int MaxLength { get; set; }
        /// <summary>
        /// ParameterFactory copies this into every typed metadata object it builds.
        /// </summary>
        public bool IsInfrastructure;

        /// <summary>
        /// Requires only a non-blank Type and a non-null Default. Whether Type names a known kind
        /// is left to IsTypeSameAsTypeProperty.
        /// </summary>
        public bool IsValid()
        {
            if(String.IsNullOrWhiteSpace(Type))
            {
                return false;
            }

            if(Default == null)
            {
                return false;
            }

            return true;
        }

        public bool IsOfType(Type type)
        {
            if(!IsTypeSameAsTypeProperty(type))
            {
                return false;
            }

            return CheckValueType(type, Default);
        }

        /// <summary>
        /// Maps the Type string to its CLR type and compares. The match is case-sensitive, so
        /// "Integer" or any other unlisted string throws ConfigurationException instead of
        /// returning false.
        /// </summary>
        public bool IsTypeSameAsTypeProperty(Type type)
        {
            switch (Type)
            {
                case "bool":
                    return (type == typeof(bool));
                case "integer":
                    return (type == typeof(Int32));
                case "string":
                    return (type == typeof(String));
                case "enum":
                    return (type == typeof(Enum));
                default:
                    throw new ConfigurationException(String.Format("Unknown type: {0}!", Type));
            }
        }

        public bool CheckValueType(Type type, object value)
        {
            // Enum values arrive as integers, so the enum check needs an int code that the named
            // enum defines.
            if(type == typeof(Enum))
            {
               return CheckEnumValueType(type, value);
            }

            // Compares the exact runtime type, so a boxed long fails for typeof(int) unless
            // RawParameter has already narrowed it.
            return value.GetType() == type;
        }

        private bool CheckEnumValueType(Type type, object value)
        {
            if(value.GetType() != typeof(int))
            {
                return false;
            }

            Type enumType = GetEnumType();
            Enum enumV;
            return TryConvertToEnumValue(enumType, value, out enumV);
        }

        public Type GetEnumType()
        {
            // Type.GetType without an assembly name searches only the calling assembly and the
            // core library. EnumType must therefore be a bare name such as "ChassisType" of an
            // enum in this library.
            var t = System.Type.GetType("Torbetor.Multicam.Configuration.CoreLib.Net." + EnumType);
            if(t == null)
            {
                throw new ConfigurationException(string.Format("Unknown enum type: {0}!", EnumType));
            }

            return t;
        }

        /// <summary>
        /// Throws ConfigurationException naming the type and the value when the code is undefined,
        /// for example AspectRatio with 0.
        /// </summary>
        public static Enum ConvertToEnumValue(Type enumType, object value)
        {
            Enum v;

            if(!TryConvertToEnumValue(enumType, value, out v))
            {
                  throw new ConfigurationException(String.Format("Undefined enum value: type: {0}, value: {1}",
                    enumType, value));
            }

            return v;
        }

        private static bool TryConvertToEnumValue(Type enumType, object value, out Enum converted)
        {        
            // Enum.ToObject produces a member for any integer, such as 99 for AspectRatio, so
            // Enum.IsDefined decides validity. A value of a non-integer type makes ToObject throw.
            converted = (Enum)Enum.ToObject(enumType, value);

            return Enum.IsDefined(enumType, converted);
        }
    }
}

/*
 * Turns RawParameter records into typed Parameter<T> objects for bool, int, string and Enum
 * values. Create dispatches on the raw metadata's type name and the value's runtime type, testing
 * the four kinds in that order. Each typed method validates again, copies UriSubPath and the
 * value, and builds the matching metadata subclass from RawParameterMetadata. The typed methods
 * accept raw data without metadata, except CreateEnum, which needs metadata to learn the enum
 * type; Create itself rejects raw data without metadata. Rejected input raises
 * ConfigurationException.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using NLog;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    internal class ParameterFactory
    {
        public static Parameter Create(RawParameter rawParameter)
        {
            // Dispatch reads the metadata Type string, so metadata is required here. Raw data
            // without metadata can still go directly to CreateBoolean, CreateInteger or
            // CreateString.
            if(!rawParameter.IsValid() || !rawParameter.HasMetadata)
            {
                throw new ConfigurationException("Invalid raw parameter data!");
            }

            // Each IsOfType call first compares the Type string. An unknown string such as "float"
            // therefore makes this first test throw inside IsTypeSameAsTypeProperty before the
            // later branches run.
            if(rawParameter.IsOfType(typeof(bool)))
            {
                return CreateBoolean(rawParameter);
            }

            if(rawParameter.IsOfType(typeof(int)))
            {
                return CreateInteger(rawParameter);
            }

            if(rawParameter.IsOfType(typeof(string)))
            {
                return CreateString(rawParameter);
            }

            if(rawParameter.IsOfType(typeof(Enum)))
            {
                return CreateEnum(rawParameter);
            }

            // Reached when the Type string is known but Default or Value has another runtime type,
            // for example Type "integer" with a string Value.
            throw new ConfigurationException("Unrecognized data type!");
        }
        

        /// <summary>
        /// Builds a bool parameter, with metadata only when the raw data carries it.
        /// </summary>
        public static Parameter<bool> CreateBoolean(RawParameter rawParameter)
        {
            if(!rawParameter.IsValid())
            {
                throw new ConfigurationException("Invalid raw parameter data!");
            }

            // Without metadata the value is unboxed directly, so a Value that is not a boxed bool
            // throws InvalidCastException rather than ConfigurationException.
            if(!rawParameter.HasMetadata)
            {
                return new Parameter<bool>()
                {
                    UriSubPath = rawParameter.UriSubPath, 
                    Value = (bool)rawParameter.Value
                };
            }

            // This check confirms that both Default and Value are bool, so the casts below cannot
            // fail.
            if(!rawParameter.IsOfType(typeof(bool)))
            {
                throw new ConfigurationException("Type parameter does not match!");
            }

            return new Parameter<bool>()
            {
                UriSubPath = rawParameter.UriSubPath,
                Value = (bool)rawParameter.Value,
                Metadata =  CreateBooleanMetadata(rawParameter.Metadata)
            };
        }

        /// <summary>
        /// Copies the state, the default, the infrastructure flag, and the flags for whether true
        /// and false may be chosen.
        /// </summary>
        private static BooleanParameterMetadata CreateBooleanMetadata(RawParameterMetadata rawMetadata)
        {
            return new BooleanParameterMetadata()
            {
                State = rawMetadata.State,
                Default = (bool)rawMetadata.Default, 
                IsInfrastructure = rawMetadata.IsInfrastructure,
                TrueAllowed = rawMetadata.TrueAllowed, 
                FalseAllowed = rawMetadata.FalseAllowed
            };
        }


        /// <summary>
        /// Builds an int parameter, with metadata only when the raw data carries it.
        /// </summary>
        public static Parameter<int> CreateInteger(RawParameter rawParameter)
        {
            if(!rawParameter.IsValid())
            {
                throw new ConfigurationException("Invalid raw parameter data!");
            }

            // RawParameter narrows a long Value to int only when metadata is assigned. On this
            // path the Value must already be a boxed int, or the cast throws.
            if(!rawParameter.HasMetadata)
            {
                return new Parameter<int>()
                {
                    UriSubPath = rawParameter.UriSubPath,
                    Value = (int)rawParameter.Value
                };
            }

            // This check confirms that both Default and Value are boxed ints, as RawParameter
            // leaves them after narrowing.
            if(!rawParameter.IsOfType(typeof(int)))
            {
                throw new ConfigurationException("Type parameter does not match!");
            }

            return new Parameter<int>()
            {
                UriSubPath = rawParameter.UriSubPath,
                Value = (int)rawParameter.Value,
                Metadata = CreateIntegerMetadata(rawParameter.Metadata)
            };
        }

        /// <summary>
        /// Copies Min, Max and Step as the raw metadata gives them, along with the common fields.
        /// </summary>
        private static IntegerParameterMetadata CreateIntegerMetadata(RawParameterMetadata rawMetadata)
        {
            return new IntegerParameterMetadata()
            {
                State = rawMetadata.State,
                Default = (int)rawMetadata.Default, 
                IsInfrastructure = rawMetadata.IsInfrastructure,
                Min = rawMetadata.Min, 
                Max = rawMetadata.Max, 
                Step = rawMetadata.Step
            };
        }


        /// <summary>
        /// Builds a string parameter. IsValid rejects only a null or blank path and a null Value,
        /// so an empty string value is accepted.
        /// </summary>
        public static Parameter<string> CreateString(RawParameter rawParameter)
        {
            if(!rawParameter.IsValid())
            {
                throw new ConfigurationException("Invalid raw parameter data!");
            }

            if(!rawParameter.HasMetadata)
            {
                return new Parameter<string>()
                {
                    UriSubPath = rawParameter.UriSubPath,
                    Value = (string)rawParameter.Value
                };
            }

            if(!rawParameter.IsOfType(typeof(string)))
            {
                throw new ConfigurationException("Type parameter does not match!");
            }

            return new Parameter<string>()
            {
                UriSubPath = rawParameter.UriSubPath,
                Value = (string)rawParameter.Value,
                Metadata = CreateStringMetadata(rawParameter.Metadata)
            };
        }

        /// <summary>
        /// A negative MaxLength throws, while zero is accepted and copied as is.
        /// </summary>
        private static StringParameterMetadata CreateStringMetadata(RawParameterMetadata rawMetadata)
        {
            var maxLength = rawMetadata.MaxLength;
            if(maxLength < 0)
            {
                throw new ConfigurationException("Invalid raw parameter data!");
            }

            return new StringParameterMetadata()
            {
                State = rawMetadata.State,
                Default = (string)rawMetadata.Default,
                IsInfrastructure = rawMetadata.IsInfrastructure,
                MaxLength = maxLength
            };
        }


        /// <summary>
        /// Builds an enum parameter whose value is a defined member of the enum type named in the
        /// metadata.
        /// </summary>
        public static Parameter<Enum> CreateEnum(RawParameter rawParameter)
        {
            if(!rawParameter.IsValid())
            {
                throw new ConfigurationException("Invalid raw parameter data!");
            }

            // The enum type name and the allowed values come only from metadata, so raw data
            // without it is rejected.
            if(!rawParameter.HasMetadata)
            {
                throw new ConfigurationException("EnumMetadata is always required!");
            }

            // For Enum, both Default and Value must be boxed ints that are defined codes of the
            // named enum.
            if(!rawParameter.IsOfType(typeof(Enum)))
            {
                throw new ConfigurationException("Type parameter does not match!");
            }

            // Metadata is built first because its EnumType is needed to convert Value. For
            // example, EnumType "AspectRatio" with Value 2 yields AspectRatio._169.
            var metadata = CreateEnumMetadata(rawParameter.Metadata);
            var enumValue = RawParameterMetadata.ConvertToEnumValue(metadata.EnumType, rawParameter.Value); 

            return new Parameter<Enum>()
            {
                UriSubPath = rawParameter.UriSubPath,
                Value = enumValue,
                Metadata = metadata
            };
        }

        /// <summary>
        /// Converts the int Default and each allowed int code into members of the resolved type.
        /// Any undefined code throws ConfigurationException.
        /// </summary>
        private static EnumParameterMetadata CreateEnumMetadata(RawParameterMetadata rawMetadata)
        {
            // Resolves the enum by bare name, and an unknown name throws ConfigurationException.
            var enumType = rawMetadata.GetEnumType();

            return new EnumParameterMetadata()
            {
                State = rawMetadata.State,
                EnumType = enumType,
                Display = rawMetadata.Display,
                Default = RawParameterMetadata.ConvertToEnumValue(enumType, rawMetadata.Default),
                IsInfrastructure = rawMetadata.IsInfrastructure,
                AllowedValues = CreateAllowedValues(enumType, rawMetadata)
            };
        }

        /// <summary>
        /// Builds one EnumValue per raw allowed value, keeping the raw order and display text.
        /// </summary>
        private static Collection<EnumValue> CreateAllowedValues(Type enumType, RawParameterMetadata rawMetadata)
        {
            var allowedValues = new Collection<EnumValue>();
            foreach(var value in rawMetadata.AllowedValues)
            {
                allowedValues.Add(new EnumValue()
                {
                    Value = RawParameterMetadata.ConvertToEnumValue(enumType, value.Value),
                    Display = value.Display
                });
            }

            return allowedValues;
        }
    }
}

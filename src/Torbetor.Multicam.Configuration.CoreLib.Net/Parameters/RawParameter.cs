/*
 * Holds a parameter as first read, with its path, an untyped value and optional metadata, as input
 * for ParameterFactory. Assigning Metadata also normalizes numbers: for an integer or enum
 * parameter, a value that is not an int is unboxed as long and narrowed to int, and so is the
 * metadata Default. IsValid and IsOfType combine these fields with the metadata's own checks.
 */
using System;
using NLog;

namespace Torbetor.Multicam.Configuration.CoreLib.Net.Parameters
{
    internal class RawParameter
    {
        public string UriSubPath { get; set; }
        public object Value { get; set; }
        public RawParameterMetadata Metadata 
        {
            get
            {
                return _metadata;
            }
            set
            {
                _metadata = value;
                // Narrowing runs at assignment, and AdaptDefaultValue reads Value.GetType(). Value
                // must therefore be set before Metadata; a Value assigned later stays unconverted.
                AdaptDefaultValue();
            }
        }

        public bool IsValid()
        {
            if(String.IsNullOrWhiteSpace(UriSubPath))
            {
                return false;
            }

            if(Value == null)
            {
                return false;
            }

            if(!HasMetadata)
            {
                return true;
            }

            // When metadata is present, validity also requires a non-blank Type and a non-null
            // Default.
            return Metadata.IsValid();
        }

        public bool IsOfType(Type type)
        {
            // Checks the Type name and Default first, then the runtime type of Value.
            if(!Metadata.IsOfType(type))
            {
                return false;
            }

            return Metadata.CheckValueType(type, Value);
        }

        public bool HasMetadata
        {
            get
            {
                return !(Metadata == null);
            }
        }

        private void AdaptDefaultValue()
        {
            if(!HasMetadata)
            {
                return;
            }

            // An int Value is taken as already normalized, so Default is left unchanged as well.
            if(Value.GetType() == typeof(int))
            {
                return;
            }

            if(Metadata.IsTypeSameAsTypeProperty(typeof(int)) || Metadata.IsTypeSameAsTypeProperty(typeof(Enum)))
            {
                // Unboxes as long and then narrows, so a boxed long 5 becomes int 5. A boxed value
                // that is not a long throws InvalidCastException.
                Value = (int)(long)Value;
                Metadata.Default = (int)(long)Metadata.Default;
            }
            
        }

        private RawParameterMetadata _metadata;
    }
}

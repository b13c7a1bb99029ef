/*
 * Gives the shape of the JSON each native call returns, which Json.NET fills through the public
 * setters; a CallStatus of 0 means success.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net.Native
{
    internal class NativeCallResult
    {
        public int CallStatus { get; set; }
        public string ExceptionType { get; set; }
        public string ExceptionMessage { get; set; }

        public bool IsSuccessful
        {
            get { return CallStatus == 0; }
        }

        public override string ToString()
        {
            // A blank ExceptionType drops the exception fields, so status 0 prints "status: 0".
            if (string.IsNullOrWhiteSpace(ExceptionType))
            {
                return $"status: {CallStatus}";
            }
            return $"status: {CallStatus}, exception: {ExceptionType}, message: {ExceptionMessage}";
        }
    }

    internal class NativeReturnValue<T> : NativeCallResult
    {
        public T ReturnValue { get; set; }

        public override string ToString()
        {
            // A null value prints as "null", for example "status: 0, value: null".
            return base.ToString() + ", value: " + (ReturnValue != null ? ReturnValue.ToString() : "null");
        }
    }
}

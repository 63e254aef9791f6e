namespace TorriDor
{
    /// <summary>
    /// Result of a payment gate call: success and its value (token, customer number) or the error message
    /// </summary>
    public class ResponseResult
    {
        /// <summary>
        /// This is a new instance on each read and carries no message, so Value is null.
        /// </summary>
        public static ResponseResult Fail => new ResponseResult(false, null);

        public bool Result { get; }
        public string Value { get; }

        public ResponseResult(bool result, string value)
        {
            Result = result;
            Value = value;
        }
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Result of an API call.
    /// </summary>
    public interface Result
    {
        /// <summary>
        /// Every result type exposes this, so callers can check the outcome before reading other
        /// data.
        /// </summary>
        Status getStatus();
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Callback that receives the result of an API call.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// R is constrained to Result, so onResult can always read getStatus() first.
        /// </summary>
        void onResult(R result);
    }
}

// Stand-in for the Google Play Games plug-in's Com.Google.Android.Gms.Common.Api types (names only).
namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Outcome of an API call.
    /// </summary>
    public class Status
    {
    }

    /// <summary>
    /// Entry point to the Google Play services.
    /// </summary>
    public class GoogleApiClient
    {
    }

    /// <summary>
    /// A result that arrives later. (The plug-in constrains R to Result, which lives in src/ and
    /// so cannot be named here.)
    /// </summary>
    public class PendingResult<R>
    {
    }
}

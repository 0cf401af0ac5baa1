namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Common types util.
    /// </summary>
    public class CommonTypesUtil
    {
        public CommonTypesUtil()
        {
        }

        /// <summary>
        /// Status is considered successful if >0.
        /// </summary>
        /// <returns><c>true</c> if status is success the specified status; otherwise, <c>false</c>.</returns>
        /// <param name="status">Status.</param>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Any positive ResponseStatus value counts as success, and zero or negative values are
            // failures.
            return ((int)status) > 0;
        }
    }
}

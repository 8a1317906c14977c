/*
 * Holds the Chrome cleanup flags, which DataContract serializes under the member names defined in
 * Constants.
 */
using System.Runtime.Serialization;

namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Utilities.JsonObjects
{
    [DataContract]
    public struct ChromeBrowserCleanupResult
    {
        [DataMember(Name = Constants.ChromeHistoryCleanup)]
        public bool ChromeHistoryCleanup;

        [DataMember(Name = Constants.ChromeCacheCleanup)]
        public bool ChromeCacheCleanup;

        [DataMember(Name = Constants.ChromeCokiesCleanup)]
        public bool ChromeCokiesCleanup;

        /// <summary>
        /// Chaining to this() zeroes every field first, so ChromeCacheCleanup, which is not set
        /// here, stays false.
        /// </summary>
        public ChromeBrowserCleanupResult(bool HistoryCleanup, bool CookiesCleanup)
            : this()
        {
            this.ChromeHistoryCleanup = HistoryCleanup;
            this.ChromeCokiesCleanup = CookiesCleanup;
        }

    }
}

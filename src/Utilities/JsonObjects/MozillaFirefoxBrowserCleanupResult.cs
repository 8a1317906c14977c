namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Utilities.JsonObjects
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This class describes the attributes of WebBrowserCleanup result
    /// </summary>
    [DataContract]
    public struct MozillaFirefoxBrowserCleanupResult
    {
        /// <summary>
        /// Gets or sets a value indicating history cleanup on mozilla
        /// </summary>
        /// <value>
        /// <c>true</c> if [mozilla history cleanup]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "mozillaFirefoxHistoryCleanup")]
        public bool MozillaHistoryCleanup;

        /// <summary>
        /// Gets or sets a value indicating cache cleanup on mozilla
        /// </summary>
        /// <value>
        /// <c>true</c> if [mozilla cache cleanup]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "mozillaFirefoxCacheCleanup")]
        public bool MozillaCacheCleanup;

        /// <summary>
        /// Gets or sets a value indicating cookies cleanup on mozilla
        /// </summary>
        /// <value>
        /// <c>true</c> if [mozilla cookies cleanup]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "mozillaFirefoxCookiesCleanup")]
        public bool MozillaCookiesCleanup;
    }
}

/*
 * Holds shared string constants for the browser cleanup, Internet Explorer cleanup and system file
 * check steps: JSON member names, registry and profile path fragments, command paths and argument
 * strings.
 */
namespace Ixvevo.Bridge.Client.BusinessLogic.PerfTuneupBL.Utilities
{
public class Constants
    {
        public const string ChromeHistoryCleanup = "googleChromeHistoryCleanup";
        public const string ChromeCacheCleanup = "googleChromeCacheCleanup";
        public const string ChromeCokiesCleanup = "googleChromeCookiesCleanup";
        public const string MozillaHistoryCleanup = "mozillaFirefoxHistoryCleanup";
        public const string MozillaCacheCleanup = "mozillaFirefoxCacheCleanup";
        public const string MozillaCookiesCleanup = "mozillaFirefoxCookiesCleanup";
        /// <summary>
        /// The path fragments are built for concatenation: HKEYLocalRegistryPath + RegistryAppPath
        /// + IERegistryPath gives HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App
        /// Paths\Internet Explorer.
        /// </summary>
        public const string HKEYLocalRegistryPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\";
        public const string RegistryAppPath = "Windows\\CurrentVersion\\App Paths\\";
        public const string IERegistryPath = "Internet Explorer";
        public const string IECleanupCommand = "C:\\Windows\\System32\\rundll32.exe";
        /// <summary>
        /// Begins with a space so it can be appended directly after the command; SfcCommandArgument
        /// does the same.
        /// </summary>
        public const string IECleanupParameter = " InetCpl.cpl,ClearMyTracksByProcess 16843";
        public const string ChromePath = "\\AppData\\Local\\Google\\Chrome\\User Data\\Default\\";
        public const string SfcCommand = @"C:\WINDOWS\system32\sfc.exe";
        public const string SfcCommandArgument = " /scannow";
        public const string UserProfileAppPath = "%userprofile%\\AppData\\";
        public const string MozillaPath = "\\Mozilla\\Firefox\\Profiles\\";

    }
}

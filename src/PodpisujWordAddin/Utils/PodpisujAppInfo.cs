/*
 * Two value-compared snapshot types: what the ribbon last knew about the Podpisuj application, and
 * the newest published add-in version. Each Equals compares every property, and GetHashCode folds
 * the same properties, so that equal instances hash alike.
 */
using System;

namespace PodpisujWordAddin
{
    /// <summary>
    /// State of the Podpisuj application as the ribbon last saw it; compared by value so that an unchanged
    /// state does not refresh the ribbon.
    /// </summary>
    public class PodpisujAppInfo : IEquatable<PodpisujAppInfo>
    {
        public bool AppInstalled { get; set; }

        public bool AppRunning { get; set; }

        public AppStatusDto? AppStatus { get; set; }

        public UserCertificateDto? UserCertificate { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as PodpisujAppInfo);
        }

        public bool Equals(PodpisujAppInfo? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return AppInstalled == other.AppInstalled &&
                   AppRunning == other.AppRunning &&
                   Equals(AppStatus, other.AppStatus) &&
                   Equals(UserCertificate, other.UserCertificate);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The hash starts at 17 and multiplies by 23 before each add. unchecked lets the
                // product wrap instead of throwing in a checked build, and a null nested object
                // adds 0.
                int hash = 17;
                hash = hash * 23 + AppInstalled.GetHashCode();
                hash = hash * 23 + AppRunning.GetHashCode();
                hash = hash * 23 + (AppStatus?.GetHashCode() ?? 0);
                hash = hash * 23 + (UserCertificate?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }

    /// <summary>
    /// The newest add-in version published on the download page.
    /// </summary>
    public class PublishedVersionInfo : IEquatable<PublishedVersionInfo>
    {
        public Version? Version { get; set; }

        public string? DownloadUrl { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as PublishedVersionInfo);
        }

        public bool Equals(PublishedVersionInfo? other)
        {
            if (other is null)
                return false;

            // There is no reference shortcut here. Version compares by its components, and the URL
            // is compared ordinally, so case matters.
            return Equals(Version, other.Version) &&
                   DownloadUrl == other.DownloadUrl;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + (Version?.GetHashCode() ?? 0);
                hash = hash * 23 + (DownloadUrl?.GetHashCode() ?? 0);
                return hash;
            }
        }
    }
}

/*
 * Reads build and version metadata from text assets under Resources and formats it for display.
 * BuildInfo parses a JSON asset with JsonMapper, and its info strings combine that data with
 * Version. Version parses a "major.minor.build" text asset and packs it into one comparable
 * integer. PanelVersionNumber shows the version and environment name on a label outside production
 * and destroys its own game object in production.
 */
using Alsanor.LitJSON;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Versioning
{
    public struct BuildInfo
    {
        private const string FILE_NAME = "Config/BuildInfo";

        public string bundleIdentifer;
        public int androidVersionCode;
        public string iOSBuildNumber;
        public string googleAnalyticsId;
        public string resolutionOfBundledContent;
        public DateTime buildDate;

        public static BuildInfo Load()
        {
            TextAsset textAsset = Resources.Load<TextAsset>(FILE_NAME);

            // A missing asset yields default values, so bundleIdentifer is null, which
            // AsInfoString checks for; malformed JSON is not caught here and propagates to the
            // caller.
            if (!textAsset) return default(BuildInfo);

            return JsonMapper.ToObject<BuildInfo>(textAsset.text);
        }

        public static void Save(BuildInfo buildInfo)
        {
        }
        public static string AsInfoString()
        {
            BuildInfo buildInfo = BuildInfo.Load();
            string buildInfoString = string.Empty;
            
            if (buildInfo.bundleIdentifer == null)
            {
                buildInfoString = "No valid build info";
            }
            else
            {
                buildInfoString = buildInfo.bundleIdentifer + "\n" + BuildInfo.AsPlayerInfoString();
            }

            return buildInfoString;
        }

        public static string AsPlayerInfoString()
        {
            BuildInfo buildInfo = BuildInfo.Load();
            string buildNumberString = string.Empty;

            // Without an iOS build number the line is built from the version, Android version code
            // and resolution, e.g. version 1.2.3, code 10203 and "hd" give "1.2.3\n(10203-hd)";
            // the build date is appended on its own line in both cases.
            if (string.IsNullOrEmpty(buildInfo.iOSBuildNumber))
            {
                buildNumberString = string.Format("{0}\n({1}-{2})", Version.Load().ToString(), buildInfo.androidVersionCode.ToString(), buildInfo.resolutionOfBundledContent);
            }
            else
            {
                buildNumberString = buildInfo.iOSBuildNumber;
            }

            return string.Format("{0}\n{1}", buildNumberString, buildInfo.buildDate);
        }
    }

    public struct Version
    {
        public const string VERSION_FILE_NAME = "Config/Version";
        public const string VERSION_FILE_NAME_RESOURCES = "Assets/Resources/Config/Version.txt";

        private const int BUILD_DIGITS = 3;
        private const int MINOR_DIGITS = 2;
        private const int MINIMUM_MAJOR_DIGITS = 1;
        private const int ALL_DIGITS = BUILD_DIGITS + MINOR_DIGITS + MINIMUM_MAJOR_DIGITS;

        public int major;
        public int minor;
        public int build;

        public Version(int major, int minor, int build)
        {
            this.major = major;
            this.minor = minor;
            this.build = build;
        }

        /// <summary>
        /// Anchored at both ends, so only exactly three dot-separated digit groups match; "1.2" or
        /// "1.2.3-beta" fail.
        /// </summary>
        private static Regex rexVersionNumber = new Regex(@"^(?<major>[0-9]+)\.(?<minor>[0-9]+)\.(?<build>[0-9]+)$");

        public int VersionAsNumber
        {
            get { return GetVersionAsNumber(major, minor, build); }
        }

        public string ToMajorMinorString()
        {
            return string.Format("{0}.{1}", major, minor);
        }

        public string ToPaddedShortString()
        {
            return string.Format("{0}.{1:D" + MINOR_DIGITS + "}", major, minor);
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}", major, minor, build);
        }

        public string ToPaddedString()
        {
            // Pads minor to two digits and build to three, so 1.2.3 becomes "1.02.003".
            return string.Format("{0}.{1:D" + MINOR_DIGITS + "}.{2:D" + BUILD_DIGITS + "}", major, minor, build);
        }

        public static int GetVersionAsNumber(int major, int minor, int build)
        {
            // Packs the parts into decimal fields, so 1.2.3 gives 1*100000 + 2*1000 + 3 = 102003;
            // ordering is exact only while minor stays below 100 and build below 1000.
            return major * ShiftBy(MINOR_DIGITS + BUILD_DIGITS) + minor * ShiftBy(BUILD_DIGITS) + build;
        }

        public int GetAsNumber()
        {
            return Version.GetVersionAsNumber(major, minor, build);
        }

        private static int ShiftBy(int e)
        {
            return (int)Mathf.Pow(10, e);
        }

        public bool IsLowerThan(Version other)
        {
            int myNumber = GetAsNumber();
            int otherNumber = other.GetAsNumber();
            return myNumber < otherNumber;
        }

        public static Version Load()
        {
            TextAsset textAsset = Resources.Load<TextAsset>(VERSION_FILE_NAME);

            try
            {
                return GetVersionFromString(textAsset.text);

            }
            catch
            {
                // A missing asset (null textAsset, so the .text access throws) and text that fails
                // to parse both end here, giving version 0.0.0.
                return new Version();
            }
        }

        public static void Save(Version version)
        {
        }

        public static Version GetVersionFromString(string versionString)
        {
            Version version = new Version();
            Match m = rexVersionNumber.Match(versionString);

            if (m.Success)
            {
                version.major = int.Parse(m.Groups["major"].Value);
                version.minor = int.Parse(m.Groups["minor"].Value);
                // int.Parse can still throw OverflowException for digit groups too large for int.
                version.build = int.Parse(m.Groups["build"].Value);
            }
            else
            {
                throw new ArgumentException("Could not be parsed as version string: " + versionString);
            }

            return version;
        }
    }

    public class PanelVersionNumber : MonoBehaviour
    {
        [SerializeField]
        private Text labelVersionNumber;

        // Use this for initialization
        void Start()
        {
            // Relies on the enum order CI < STAGING < PRODUCTION, so CI and staging builds show
            // e.g. "1.2.3-staging", while production destroys the panel.
            if(SbsEnvironment.CurrentEnvironment < SbsEnvironment.Environment.PRODUCTION)
                labelVersionNumber.text = string.Format("{0}-{1}",
                    Version.Load().ToString(),
                    SbsEnvironment.CurrentEnvironment.ToString().ToLower());
            else
                Destroy(gameObject);
        }
    }
}

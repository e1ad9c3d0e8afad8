/*
 * Holds constants that vary by asset resolution or by deployment environment. AssetResolution
 * bundles a scale factor, an Android version code element and a list of Android screen size
 * strings, with fixed HD, SD and empty instances. SbsEnvironment resolves the current environment
 * from an id text asset read through SbsEnvironmentId and caches that id. It then looks up every
 * environment-specific value (ids, keys, bundle identifier, update URL, other app ids) in
 * dictionaries keyed by that environment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace alsanor.spiritbubbles
{
    public struct AssetResolution
    {
        public string name;
        public float scaleFactor;
        public int androidVersionCodeElement;
        public string[] androidScreenSizes;

        public AssetResolution(string name, float scaleFactor, int androidVersionCodeElement, string[] androidScreenSizes)
        {
            this.name = name;
            this.scaleFactor = scaleFactor;
            this.androidVersionCodeElement = androidVersionCodeElement;
            this.androidScreenSizes = androidScreenSizes;
        }

        /// <summary>
        /// HD uses scale 1 and no screen size list; the SD entry below uses half scale with the
        /// listed size and density combinations.
        /// </summary>
        public static readonly AssetResolution HD = new AssetResolution("hd", 1f, 1, null);
        private static readonly string[] ANDROID_SD_SCREEN_SIZES = new string[] { "normal.ldpi", "normal.mdpi", "normal.213", "normal.hdpi", "normal.400",
            "normal.xhdpi", "large.ldpi", "large.mdpi", "large.213", "large.hdpi", "xlarge.ldpi", "xlarge.mdpi" };
        public static readonly AssetResolution SD_WITH_SCALED_HD_ASSETS = new AssetResolution("sd", 0.5f, 2, AssetResolution.ANDROID_SD_SCREEN_SIZES);
        /// <summary>
        /// Default struct: null name, zero scale factor, zero version code element and null screen
        /// sizes.
        /// </summary>
        public static readonly AssetResolution NONE = new AssetResolution();
    }
}

public static class SbsEnvironment
{
    /// <summary>
    /// Numeric order matters, because PanelVersionNumber compares against PRODUCTION with &lt; to
    /// decide whether to show the version label.
    /// </summary>
    public enum Environment
    {
        CI = 0,
        STAGING,
        PRODUCTION
    }

    public const string ID_CI = "YOUR_SBS_CI_ID";
    public const string ID_STAGING = "YOUR_SBS_STAGING_ID";
    public const string ID_PRODUCTION = "YOUR_SBS_PRODUCTION_ID";
    public const string TRACKING_HOST = "sba.t.examplegames.example/w";

    // storing key in separate strings prevents generation of xml file
    public const string PUBLIC_KEY_CI = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAsD+yqlXPRxn7y+4pTrvXNhwLP85wgIe6kabfWp08dX+hSOFX5x8wgfJwJ0NRoMHCXHwfnsyaysFptCenT3wKdpNSLW/kT4K1CbGNlsefoCeycKzYGaY+XIt5aaTCieZ+ipJ7yF9Zc0dV5ivQBAdG\n" +
        "eUNbwRlwMhuEelTHQeAaQ7TDROR4X9SU2zAZKPPfT1YDqD1YuT/s6iPPtv3hzVMhOTfbuWHPYCkxvTNK3W4ZzSAoJSRhazRCkp0XztLcwjGGksEEDBrMytTkKAfdpvXXDiQ+Zdd4nWbO1czPYRxc3L6hN2OCQdcEU6lpSfjWlzFRfD4+Rm1whF/v0//9QBHcHQIDAQAB";
    private const string PUBLIC_KEY_STAGING = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAvqEwsqbobGbWFd71tHgz6Aqrl7cI2BJLRf1NyUBqULejStxSVbdaOcb+wXfjE9eherh0QezHVO6YEbyzcQgtTErt0Uc1jxRwkRXNovG+Ig8VPLsBtZykcQuAf1UT+eUyIJgrcWIXquFwl5H8hXFI\n" +
        "0cf41lc9NB5c8g/bUqVqje++Gh5xvfyPAtVfhKB8Pi8wJ5uQmZC1P4uTh7dgB3hHfYA8wcu7YCTYJN44IjV5UN0G3CFBPMjrpf4JAfOqYXaHMxd4C+7D45PmbdE2K9xljzyauDASX17XUM8nulo4sGqrbrCDHsLacboSZpPJ9QTsZXw+69IWLYLhlteX/57gEwIDAQAB";
    private const string PUBLIC_KEY_PRODUCTION =  "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA4J2EVcGS/ZwICDQ//nKjypzXGyE4PO1KynIRvy7+q+iMEfsDBKotJ9VDE3outbxTug1+ygKhqEqw2Xi5HSoJe6IKxxe+HYsYkWERmTHM+BEcJGqx9W85ByLRmhYOjyb3+J2K2/u+e778ZzGVMXCG\n" +
        "K3EigX+iAG3g/JEgdslgmcn7JCKSwWVbLCyS+zQkrA7ZZbICGNMH8INP9EddVE85EiXyCZOW2Icyshb1VRFRKKssCcnv8uUGVfWeQnCiqcVdMviuQNd/lFPJ1qAcLOvs0Kk/vxejc1LK9O5/LC2f8FSdWfyA1hGUFTHilglHR1+zlDjMW+FclNzBJE9jwpLMSwIDAQAB";
    public const string GOOGLE_PAYMENT_PUBLIC_KEY_CI = "";
    public const string GOOGLE_PAYMENT_PUBLIC_KEY_STAGING = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEApzZW96zcuV6SYWGtm4W1nqozZduWFSnUlDwkuzYHB8/GMsle7xflqFAZVmZfEIJKlBpWLmd0X1/XszTk3lycNoz6DofriNUQrZ5bGkRbOwlJNu2YvfNY0JrprHr5UaHvZfBcTBl/2v8KBHd0JESRt6Ta" +
        "wmVqgEaReuTQn4975WqT5+eOW6LUCP0mkqjK7rhx9MTANVZC/MNrPFPLI21HAgoVuDSs5eJ1wIQGMSFGDsvCqaCGKgs7lHt+Wk+ORP5alL+QbsAfmBAXiJVJDzvZHK7l3Kv9KuT555V9UPDqGJ2EtDmnjpJV2KRV0UjZKqvJZu6BJcoU/qnp6KZzZiL1pwIDAQAB";
    public const string GOOGLE_PAYMENT_PUBLIC_KEY_PRODUCTION = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEApLoBuVyHk+b+KAvhfvq807mM4tPGzLcVmNwbARRrq2VHuPkKxwVmDmD+frWXfP3616ypatq+P1HYI8N6hVlDWQiFTD/TPlFBgk2r/lyTE37O4EZpLatVgc2wC40iNMT8fo7dp7" +
        "YXZ9VsASBV0kAZEr00EmXsP7ryFVTCqAdB6n0Sck2krOX/qj4AsF5u617HFz+8OiTxvzxt011WisJweMrlGwR7cJCHkzRgQXM+Toq6qY+bwa1jJDpMMyiozeQpoy71ky1ODKC4fAoP4K1nYIHYjbczd8V6vTIyzNzniUnV85XOuFdczrMioJN9YKrWD6FYVq1diS2tz9cFZeYwRQIDAQAB";

    public const string UPDATE_URL_CI = "https://rink.hockeyapp.net/apps/YOUR_HOCKEYAPP_APP_ID";
    public const string UPDATE_URL_STAGING = "market://details?id=net.norvalin.spiritbubbles.staging";
    public const string UPDATE_URL_PRODUCTION = "market://details?id=net.examplegames.berrybandits";
    
    /// <summary>
    /// Every map must hold all three environments; a missing key makes the matching property getter
    /// throw KeyNotFoundException.
    /// </summary>
    private static Dictionary<Environment, string> mapEnvToGooglePaymentPublicKey = new Dictionary<Environment, string>()
    {
        {Environment.CI, String.Empty },
        {Environment.STAGING, GOOGLE_PAYMENT_PUBLIC_KEY_STAGING },
        {Environment.PRODUCTION, GOOGLE_PAYMENT_PUBLIC_KEY_PRODUCTION }
    };
    
    private static Dictionary<Environment, string> mapEnvToId = new Dictionary<Environment, string>()
    {
        { Environment.CI, ID_CI },
        { Environment.STAGING, ID_STAGING },
        { Environment.PRODUCTION, ID_PRODUCTION }
    };
    
    /// <summary>
    /// Inverse of mapEnvToId; the three id strings must stay distinct or the collection initializer
    /// throws on a duplicate key.
    /// </summary>
    private static Dictionary<string, Environment> mapIdToEnv = new Dictionary<string, Environment>()
    {
        { ID_CI, Environment.CI },
        { ID_STAGING, Environment.STAGING },
        { ID_PRODUCTION, Environment.PRODUCTION }
    };

    private static Dictionary<Environment, string> mapEnvToBundleIdentifer = new Dictionary<Environment, string>()
    {
        { Environment.CI, "net.examplegames.berrybandits.ci" },
        { Environment.STAGING, "net.norvalin.spiritbubbles.staging" },
        { Environment.PRODUCTION, "net.examplegames.berrybandits" }
    };

    private static Dictionary<Environment, string> mapEnvToConfigPublicKey = new Dictionary<Environment, string>()
    {
        { Environment.CI, PUBLIC_KEY_CI },
        { Environment.STAGING, PUBLIC_KEY_STAGING },
        { Environment.PRODUCTION, PUBLIC_KEY_PRODUCTION }
    };

    private static Dictionary<Environment, string> mapEnvToUpdateURL = new Dictionary<Environment, string>()
    {
        { Environment.CI, UPDATE_URL_CI },
        { Environment.STAGING, UPDATE_URL_STAGING },
        { Environment.PRODUCTION, UPDATE_URL_PRODUCTION }
    };

    private static Dictionary<Environment , string> mapEnvToFacebookId = new Dictionary<Environment, string>()
    {
        { Environment.CI , "YOUR_FACEBOOK_APP_ID_CI" },
        { Environment.STAGING , "YOUR_FACEBOOK_APP_ID_STAGING"},
        { Environment.PRODUCTION, "YOUR_FACEBOOK_APP_ID_PRODUCTION" }
    };

    /// <summary>
    /// Resolved on each read through CurrentEnvironment, so it follows any environment change made
    /// through the setter.
    /// </summary>
    public static string GooglePaymentPublicKey
    {
        get
        {
            return mapEnvToGooglePaymentPublicKey[CurrentEnvironment];
        }
    }

    private static string _currentId;
    /// <summary>
    /// Lazily loads the id on first read and caches it; another load happens only while the cache
    /// is null or empty, so later reads reuse the cached value.
    /// </summary>
    public static string CurrentId
    {
        get
        {
            if (string.IsNullOrEmpty(_currentId))
            {
                SbsEnvironmentId envId = SbsEnvironmentId.Load();
                _currentId = envId.id;
            }
            
            return _currentId;
            
        }
        // Private: only the CurrentEnvironment setter writes it, always with an id taken from
        // mapEnvToId.
        private set
        {
            _currentId = value;
            SbsEnvironmentId.CreateAndSave(CurrentId);
        }
    }

    public static Environment CurrentEnvironment
    {
        get
        {
            // The loaded text must equal one of the three id constants exactly, including any
            // whitespace or trailing newline, or this lookup throws KeyNotFoundException.
            return mapIdToEnv[CurrentId];
        }
        set
        {
            // Writing the environment stores its id, after which every Current* getter resolves
            // against the new environment.
            CurrentId = mapEnvToId[value];
        }
    }

    public static string CurrentBundleIdentifier
    {
        get
        {
            return mapEnvToBundleIdentifer[CurrentEnvironment];
        }
    }

    public static string CurrentConfigPublicKey
    {
        get
        {
            return mapEnvToConfigPublicKey[CurrentEnvironment];
        }
    }

    public static string CurrentUpdateURL
    {
        get
        {
            return mapEnvToUpdateURL[CurrentEnvironment];
        }
    }

    public static string CurrentFacebookId
    {
        get
        {
            return mapEnvToFacebookId[CurrentEnvironment];
        }
    }
}
/// <summary>
/// Carries the raw environment id read from a Resources text asset.
/// </summary>
public class SbsEnvironmentId
{
    private const string PATH = "Config/SbsEnvironmentId";

    public string id;

    public SbsEnvironmentId()
    {

    }

    public SbsEnvironmentId(string id)
    {
        this.id = id;
    }

    public static SbsEnvironmentId Load()
    {
        TextAsset textAsset = Resources.Load<TextAsset>(PATH);

        try
        {
            // Uses the asset's full text, untrimmed, as the id; a missing asset leaves textAsset
            // null, so the access throws into the catch below.
            return new SbsEnvironmentId()
            {
                id = textAsset.text
            };
        }
        catch
        {
            // Fall back to CI environment if file is broken
            return new SbsEnvironmentId(SbsEnvironment.ID_CI);
        }
    }

    public static void CreateAndSave(string id)
    {
    }

    public void Save()
    {
    }
}

/*
 * Decides between FREE and PREMIUM from a premium flag read through SecurePlayerPrefs, with a key
 * built from Global.WSKey and the device id, and derives the ads and training switches from it.
 * Listeners of BuildVersionChanged hear each later change made through BuildVersion.
 */
using UnityEngine;

public class BuildManager
{
    public enum BuildType
    {
        FREE,
        PREMIUM
    }

    public delegate void BuildManagerEvent();
    public static event BuildManagerEvent BuildVersionChanged;

    private static BuildManager _instance;
    private BuildType _buildVersion;

    public static BuildManager Instance
    {
        get
        {
            return _instance ?? (_instance = new BuildManager());
        }
    }

    public BuildType BuildVersion
    {
        get
        {
            return _buildVersion;
        }
        // Changes only the in-memory value; this class reads the stored premium flag only in its
        // constructor.
        set
        {
            _buildVersion = value;
            ApplyChanges();
        }
    }

    public bool AdsEnabled { get; private set; }

    public bool TrainingEnabled { get; private set; }

    private BuildManager()
    {
        string isPremium = SecurePlayerPrefs.GetString("Premium", "0", Global.WSKey + SystemInfo.deviceUniqueIdentifier);

        if (isPremium.Equals("1"))
        {
            _buildVersion = BuildType.PREMIUM;
        }
        else
        {
            _buildVersion = BuildType.FREE;
        }
        // Only sets the flags here: BuildVersionChanged is raised once _instance has been assigned.
        ApplyChanges();
    }

    private void ApplyChanges()
    {
        if (_buildVersion == BuildType.FREE)
        {
            AdsEnabled = true;
            TrainingEnabled = false;
        }
        else if (_buildVersion == BuildType.PREMIUM)
        {
            AdsEnabled = false;
            TrainingEnabled = true;
        }

        // Setting BuildVersion raises the event on every assignment, even when the value is the
        // same.
        if (BuildVersionChanged != null && _instance == this)
        {
            BuildVersionChanged();
        }
    }
}

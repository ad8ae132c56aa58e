/*
 * Starts the game and keeps this object alive across scene loads. Start and each scene load run
 * the Init coroutine, with isIniting stopping a second run from starting while one is in progress.
 * In the init scene, Init registers with MA, starts the scores and Facebook SDKs, then downloads
 * the promo list, the online settings and the server time in that order. It then initialises ads
 * and loads the play scene asynchronously, while Update draws the loading bar. In the play scene,
 * Init links the CommonOperator and calls AdInit again. ProcessInfos writes tagged settings lines
 * into MA and CommonAds and works out whether this build is out of date.
 */
using UnityEngine;
using System.Collections;

public class CommonInitialize : MonoBehaviour
{
    public CommonAds comAds;

    public StoreType storeType;
    public int currentVersion;

    public PhysicsMaterial2D phys2DMat;

    void Start()
    {
        // The material is shared, so these values apply to every collider that uses it.
        phys2DMat.friction = 33f;
        phys2DMat.bounciness = 0f;

        // This keeps the object, and with it the OnLevelWasLoaded handling, alive when the play
        // scene replaces the init scene.
        DontDestroyOnLoad(gameObject);

        // Set before Init so that the iOS checks in CommonAds see the correct platform.
        MA.isOnIOS = storeType == StoreType.IOS;

        // Start never sets curLevel, so a run started here compares MA.SceneInit with the default
        // value 0.
        if (!isIniting)
        {
            StartCoroutine(Init());
        }
    }

    void OnLevelWasLoaded(int level)
    {
        curLevel = level;
        if (!isIniting)
        {
            StartCoroutine(Init());
        }
    }

    /// <summary>
    /// Update reads both for the loading bar. ww is set to null after each download so the bar
    /// moves on to the scene load.
    /// </summary>
    AsyncOperation async = null;
    WWW ww = null;
    /// <summary>
    /// While Init is suspended at a yield, this stops Start or a scene load from starting a second
    /// copy.
    /// </summary>
    bool isIniting = false;

    int curLevel;

    IEnumerator Init()
    {
        isIniting = true;
        if (curLevel == MA.SceneInit)
        {
            // Must come first: CommonAds reads MA.comInit.selfPromoString when it starts a
            // self-promo download.
            MA.comInit = this;
            MA.Initialization();

            ITGS.Gaming.Scores.Initialise(MA.BundleID, SystemInfo.deviceUniqueIdentifier);
            FB.Init(OnFBInitComplete, OnFBHideUnity, null);

            ww = new WWW("https://games.studio.example/data/_CurrentPromo.txt");
            yield return ww;
            // A failed download is skipped, and the previous values stay in place.
            if (ww.error == null)
            {
                // A [curPromo] line in the settings file that follows can still replace this list.
                selfPromoString = ww.text;
            }
            ww = null;

            ww = new WWW("https://games.studio.example/data/" + MA.OnlineInfoFile + ".txt");
            yield return ww;
            if (ww.error == null)
            {
                ProcessInfos(ww.text);
            }
            ww = null;

            ww = new WWW("https://games.studio.example/data/serverTime.php");
            yield return ww;
            if (ww.error == null)
            {
                // The raw server response text is stored as it is.
                MA.Today = ww.text;
            }
            ww = null;

            MA.SceneInitDone = true;

            // Cleared before the scene load, so the OnLevelWasLoaded call for the play scene can
            // start a new Init while this one is still waiting on async.
            isIniting = false;

            // Runs after ProcessInfos so that the online ad IDs and flags are in place. If it
            // returns early for iOS, the play-scene call tries again.
            comAds.AdInit();

            // The play scene loads next; the loading bar follows this operation.
            async = Application.LoadLevelAsync(MA.ScenePlay);
            yield return async;
        }
        else if (curLevel == MA.ScenePlay)
        {
            // Turning this off stops Update from drawing the loading bar.
            isFirstScene = false;

            // The operator is looked up by tag only the first time; later loads keep the stored
            // reference.
            if (comOp == null)
            {
                comOp = GameObject.FindGameObjectWithTag("CommonOperator").GetComponent<CommonOperator>();
                comOp.comInit = this;
            }

            // Once AdInit has succeeded, it does nothing on later loads.
            comAds.AdInit();
        }

        isIniting = false;
    }

    public string selfPromoString;
    public CommonOperator comOp;

    /// <summary>
    /// One "[key]value" setting per line; all spaces are removed first, so values cannot contain
    /// spaces. A number that does not parse keeps the value it had.
    /// </summary>
    void ProcessInfos(string allInfos)
    {
        int parsed;
        allInfos = allInfos.Replace(" ", string.Empty);
        string[] allLines = allInfos.Split("\n" [0]);
        for (int i = 0; i < allLines.Length; i++)
        {
            string line = allLines[i];
            // This is the same escape round trip as in CommonAds, used to strip line breaks.
            line = WWW.EscapeURL(line);
            line = line.Replace("\n", string.Empty);
            line = line.Replace("%0d", string.Empty);
            line = line.Replace("%0a", string.Empty);
            line = WWW.UnEscapeURL(line);
            // Only the first matching tag is handled on each line. A version line such as
            // "[versionGoogle]12" sets 12, while "[versionGoogle]x" keeps the old value.
            if (line.Contains("[gameName]"))
            {
                MA.AppName = WWW.UnEscapeURL(line.Replace("[gameName]", string.Empty));
            }
            else if (line.Contains("[versionGoogle]"))
            {
                MA.NewestGoogleVersion = int.TryParse(line.Replace("[versionGoogle]", string.Empty), out parsed) ? parsed : MA.NewestGoogleVersion;
            }
            else if (line.Contains("[versionAMZ]"))
            {
                MA.NewestAmzVersion = int.TryParse(line.Replace("[versionAMZ]", string.Empty), out parsed) ? parsed : MA.NewestAmzVersion;
            }
            else if (line.Contains("[versionApple]"))
            {
                MA.NewestAppleVersion = int.TryParse(line.Replace("[versionApple]", string.Empty), out parsed) ? parsed : MA.NewestAppleVersion;
            }
            else if (line.Contains("[adIOS]"))
            {
                MA.adIDiOS = line.Replace("[adIOS]", string.Empty);
            }
            else if (line.Contains("[adAndroid]"))
            {
                MA.adIDAndroid = line.Replace("[adAndroid]", string.Empty);
            }
            else if (line.Contains("[adInterIOS]"))
            {
                MA.adIDInteriOS = line.Replace("[adInterIOS]", string.Empty);
            }
            else if (line.Contains("[adInterAndroid]"))
            {
                MA.adIDInterAndroid = line.Replace("[adInterAndroid]", string.Empty);
            }
            else if (line.Contains("[inter]0"))
            {
                comAds.adInter = false;
            }
            else if (line.Contains("[inter]1"))
            {
                comAds.adInter = true;
            }
            else if (line.Contains("[smart]0"))
            {
                comAds.adSmart = false;
            }
            else if (line.Contains("[smart]1"))
            {
                comAds.adSmart = true;
            }
            else if (line.Contains("[adWhenPlaying]0"))
            {
                comAds.adWhenPlaying = false;
            }
            else if (line.Contains("[adWhenPlaying]1"))
            {
                comAds.adWhenPlaying = true;
            }
            else if (line.Contains("[adInterAtLaunch]0"))
            {
                comAds.adInterAtLaunch = false;
            }
            else if (line.Contains("[adInterAtLaunch]1"))
            {
                comAds.adInterAtLaunch = true;
            }
            else if (line.Contains("[IOSisLive]0"))
            {
                MA.IOSisLive = false;
            }
            else if (line.Contains("[IOSisLive]1"))
            {
                MA.IOSisLive = true;
            }
            else if (line.Contains("[adInterGapSession]"))
            {
                comAds.adInterGapSession = int.TryParse(line.Replace("[adInterGapSession]", string.Empty), out parsed) ? parsed : comAds.adInterGapSession;
            }
            else if (line.Contains("[adInterGapLevel]"))
            {
                comAds.adInterGapLevel = int.TryParse(line.Replace("[adInterGapLevel]", string.Empty), out parsed) ? parsed : comAds.adInterGapLevel;
            }
            else if (line.Contains("[AdDisabledIn]"))
            {
                MA.AdDisabledIn = int.TryParse(line.Replace("[AdDisabledIn]", string.Empty), out parsed) ? parsed : MA.AdDisabledIn;
            }
            else if (line.Contains("[curPromo]"))
            {
                selfPromoString = line.Replace("[curPromo]", string.Empty);
            }
            else if (line.Contains("[placement]"))
            {
                // The digits are checked in order from 1 to 7. "[placement]5" gives BottomCenter,
                // and "[placement]15" gives TopLeft because 1 is checked first.
                if (line.Contains("1"))
                {
                    MA.AdLocation = AdMobLocation.TopLeft;
                }
                else if (line.Contains("2"))
                {
                    MA.AdLocation = AdMobLocation.TopCenter;
                }
                else if (line.Contains("3"))
                {
                    MA.AdLocation = AdMobLocation.TopRight;
                }
                else if (line.Contains("4"))
                {
                    MA.AdLocation = AdMobLocation.BottomLeft;
                }
                else if (line.Contains("5"))
                {
                    MA.AdLocation = AdMobLocation.BottomCenter;
                }
                else if (line.Contains("6"))
                {
                    MA.AdLocation = AdMobLocation.BottomRight;
                }
                else if (line.Contains("7"))
                {
                    MA.AdLocation = AdMobLocation.OriginCenter;
                }
            }
            else if (line.Contains("[brag]"))
            {
                MA.UrlBrag = line.Replace("[brag]", string.Empty);
            }
            else if (line.Contains("[bragIMG]"))
            {
                MA.UrlBragIMG = line.Replace("[bragIMG]", string.Empty);
            }
            else if (line.Contains("[moreGames]"))
            {
                MA.UrlMoreGames = line.Replace("[moreGames]", string.Empty);
            }
            else if (line.Contains("[rateGOOGLE]"))
            {
                MA.UrlRateGoogle = line.Replace("[rateGOOGLE]", string.Empty);
            }
            else if (line.Contains("[rateAPPLE]"))
            {
                MA.UrlRateApple = line.Replace("[rateAPPLE]", string.Empty);
            }
            else if (line.Contains("[rateAMZ]"))
            {
                MA.UrlRateAmz = line.Replace("[rateAMZ]", string.Empty);
            }

            // This is worked out again after every line, so the last pass uses the final versions.
            // With currentVersion 10 and a Google version of 11, the build counts as old. The
            // Amazon number is used for both AMZ and Other.
            MA.IsOldVersion = false;
            if (storeType == StoreType.GPlay)
            {
                if (MA.NewestGoogleVersion > currentVersion)
                {
                    MA.IsOldVersion = true;
                }
            }
            else if (storeType == StoreType.AMZ || storeType == StoreType.Other)
            {
                if (MA.NewestAmzVersion > currentVersion)
                {
                    MA.IsOldVersion = true;
                }
            }
            else if (storeType == StoreType.IOS)
            {
                if (MA.NewestAppleVersion > currentVersion)
                {
                    MA.IsOldVersion = true;
                }
            }
        }
    }

    public UILabel loadinglabel;
    public UISprite loadingsprite;

    public bool isFirstScene = true;

    /// <summary>
    /// The bar is 222 pixels wide at full progress, so a progress of 0.5 gives 111 pixels and "50
    /// %". Two dots mark a download and four dots mark the scene load.
    /// </summary>
    void Update()
    {
        if (isFirstScene && loadinglabel != null)
        {
            if (ww != null)
            {
                loadinglabel.text = "LOADING.. \n" + Mathf.FloorToInt(ww.progress * 100f) + " %";
                loadingsprite.width = Mathf.FloorToInt(ww.progress * 222f);
            }
            else if (async != null)
            {
                loadinglabel.text = "LOADING.... \n" + Mathf.FloorToInt(async.progress * 100f) + " %";
                loadingsprite.width = Mathf.FloorToInt(async.progress * 222f);
            }
        }
    }

    void OnFBInitComplete()
    {
    }
    
    void OnFBHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }
}

/*
 * Schedules AdMob banner and interstitial ads and alternates interstitials with a downloaded
 * self-promotion screen. AdInit hooks AdMob's four events once, unescapes the ad unit IDs, arms
 * the next allowed level and session, then asks for a banner and an interstitial. Other code sets
 * the MA.Signal flags, and Update clears each flag and makes the matching call. The AdMob
 * callbacks clear the requesting flags and retry after a failure. RequestAdInterstital picks at
 * random between fetching self-promo data and loading an AdMob interstitial. ShowAdInterstital
 * shows whichever one is ready once the level and session gaps have passed, then moves both limits
 * forward; only the session limit is kept in PlayerPrefs.
 */
using System;
using System.Collections;
using UnityEngine;

public class CommonAds : MonoBehaviour
{
    public CommonInitialize comInit;

    /// <summary>
    /// Set from the online info file. When it is false, RequestAdInterstital never asks AdMob for
    /// an interstitial.
    /// </summary>
    [HideInInspector]
    public bool adInter;
    [HideInInspector]
    public bool adSmart;
    /// <summary>
    /// While true, ShowAdInterstital skips every gap and resume check, and the receipt callbacks
    /// call it straight away. The first launch show clears it.
    /// </summary>
    [HideInInspector]
    public bool adInterAtLaunch;
    private bool adInited = false;
    private bool selfPromoRequesting = false;
    /// <summary>
    /// The lowest MA.LevelPlayed at which a regular interstitial may be shown. It is held only in
    /// memory and is re-armed by AdInit.
    /// </summary>
    public int NextPossibleAdInterLevel = 0;

    public void AdInit()
    {
        // On iOS before IOSisLive is turned on, nothing is set up and adInited stays false, so a
        // later AdInit call (CommonInitialize makes one in the play scene) can still initialise.
        if (!MA.IOSisLive && MA.isOnIOS)
        {
            return;
        }
        // The guard keeps the event handlers from being added a second time, and the IDs from
        // being unescaped again, when AdInit runs after each scene load.
        if (!adInited)
        {
            AdMob.receivedAdEvent += CBkAdBannerRecieved;
            AdMob.interstitialReceivedAdEvent += CBkAdInterstitialReceived;
            AdMob.failedToReceiveAdEvent += CBkAdBannerFailed;
            AdMob.interstitialFailedToReceiveAdEvent += CBkAdInterstitialFailed;

            MA.adIDAndroid = WWW.UnEscapeURL(MA.adIDAndroid);
            MA.adIDiOS = WWW.UnEscapeURL(MA.adIDiOS);

            MA.adIDInterAndroid = WWW.UnEscapeURL(MA.adIDInterAndroid);
            MA.adIDInteriOS = WWW.UnEscapeURL(MA.adIDInteriOS);

            // The first interstitial can come no earlier than a full gap after launch, e.g. level
            // 3 with a gap of 4 gives level 7. The stored session gap is armed only at the first
            // launch, so a later launch keeps the one the last ad set.
            NextPossibleAdInterLevel = MA.LevelPlayed + adInterGapLevel;
            if (NextPossibleAdInterSession == 0)
            {
                NextPossibleAdInterSession = MA.SessionsPlayed + adInterGapSession;
            }

            CreateAdBanner();
            RequestAdInterstital();

            adInited = true;
        }
    }

    void Update()
    {
        // Each flag is cleared before its call, so setting a flag once leads to exactly one call.
        if (MA.SignalCreateAdBanner)
        {
            MA.SignalCreateAdBanner = false;
            CreateAdBanner();
        }

        if (MA.SignalDestroyAdBanner)
        {
            MA.SignalDestroyAdBanner = false;
            DestroyAdBanner();
        }

        if (MA.SignalRequestAdInter)
        {
            MA.SignalRequestAdInter = false;
            RequestAdInterstital();
        }

        if (MA.SignalShowAdInter)
        {
            MA.SignalShowAdInter = false;
            ShowAdInterstital();
        }
    }

    [HideInInspector]
    public bool adWhenPlaying = true;

    private bool AdBannerShowing = false;
    private bool AdBannerRequesting = false;

    public void CreateAdBanner()
    {
        // Banners wait until the absolute level count reaches LevelAdResumeIn; the print shows how
        // many levels remain.
        if (MA.LevelPlayedAbs < MA.LevelAdResumeIn)
        {
            print(MA.LevelAdResumeIn - MA.LevelPlayedAbs);
            return;
        }
        if (!MA.IOSisLive && MA.isOnIOS)
        {
            return;
        }
        if (!adWhenPlaying && MA.State == GameState.Playing)
        {
            return;
        }
        // Only one banner may be requested or shown at a time. The flags are cleared by the banner
        // callbacks or by DestroyAdBanner.
        if (AdBannerShowing || AdBannerRequesting)
        {
            return;
        }
        // No banner is shown before the fourth absolute level, whatever the other settings are.
        if (MA.LevelPlayedAbs < 4)
        {
            return;
        }

        print("-----------------  CREATING AD BANNER");

        if (adSmart)
        {
            AdMob.createBanner(MA.adIDiOS, MA.adIDAndroid, AdMobBanner.Smart, MA.AdLocation);
        }
        else if (!adSmart)
        {
            AdMob.createBanner(MA.adIDiOS, MA.adIDAndroid, AdMobBanner.Banner, MA.AdLocation);
        }

        // This stays true until CBkAdBannerRecieved or CBkAdBannerFailed runs, which blocks
        // repeated requests in the meantime.
        AdBannerRequesting = true;
    }

    public void DestroyAdBanner()
    {
        if (!MA.IOSisLive && MA.isOnIOS)
        {
            return;
        }

        print("-----------------  DESTROY AD BANNER");

        // Clearing both flags lets a later CreateAdBanner request a new banner.
        AdBannerShowing = false;
        AdBannerRequesting = false;
        AdMob.destroyBanner();
    }

    /// <summary>
    /// These are defaults; the [adInterGapSession] and [adInterGapLevel] lines of the online info
    /// file replace them.
    /// </summary>
    [HideInInspector]
    public int adInterGapSession = 2;
    [HideInInspector]
    public int adInterGapLevel = 4;

    /// <summary>
    /// Kept in PlayerPrefs so it survives restarts. GetInt gives 0 when the key was never written,
    /// and AdInit treats 0 as not yet armed.
    /// </summary>
    public static int NextPossibleAdInterSession
    {
        get
        {
            return PlayerPrefs.GetInt("NextPossibleAdInterSession");
        }
        set
        {
            PlayerPrefs.SetInt("NextPossibleAdInterSession", value);
        }
    }

    private bool AdInterstitalRequesting = false;

    public void RequestAdInterstital()
    {
        if (!MA.IOSisLive && MA.isOnIOS)
        {
            return;
        }
        if (!adInterAtLaunch && MA.LevelPlayedAbs < 4)
        {
            return;
        }
        // A uniform float above 0 comes up about half the time. While a self-promo download is
        // already running, the call goes to the AdMob branch instead.
        if (!selfPromoRequesting && UnityEngine.Random.Range(-10f, 10f) > 0)
        {
            print("-----------------  REQUESTING SELF PROMO");
            selfPromoRequesting = true;
            StartCoroutine(ProcessSelfPromo(MA.comInit.selfPromoString));
        }
        else
        {
            // Clearing the flag here lets the next call roll for self-promo again.
            selfPromoRequesting = false;

            if (!adInter)
            {
                return;
            }
            if (AdInterstitalRequesting)
            {
                return;
            }
            // No new request is made while a loaded interstitial is still waiting to be shown.
            if (AdMob.isInterstitalReady())
            {
                return;
            }
            print("-----------------  REQUESTING AD INTERSTITAL");
            AdMob.requestInterstital(MA.adIDInterAndroid, MA.adIDInteriOS);
            // This is cleared again by either interstitial callback.
            AdInterstitalRequesting = true;
        }
    }

    public void ShowAdInterstital()
    {
        MT.PrintObjects("A", MA.LevelPlayed, NextPossibleAdInterLevel, "|", MA.SessionsPlayed, NextPossibleAdInterSession, AdInterstitalRequesting, AdMob.isInterstitalReady());

        // The launch path ignores LevelAdResumeIn, the fourth-level minimum and both gaps.
        if (adInterAtLaunch)
        {
            print("AAA");
            // At launch the self-promo is shown only when it has arrived and no AdMob interstitial
            // is ready.
            if (selfPromoRecieved && !AdMob.isInterstitalReady())
            {
                print("-----------------  SHOW SELF PROMO AT LAUNCH");
                adInterAtLaunch = false;
                MA.comSelfPromo.ShowSelfPromo();
                NextPossibleAdInterLevel = MA.LevelPlayed + adInterGapLevel;
                NextPossibleAdInterSession = MA.SessionsPlayed + adInterGapSession;
                // Both flags are reset so that the next request may start a new self-promo
                // download.
                selfPromoRecieved = selfPromoRequesting = false;
            }
            else
            {
                print("BBB");
                if (AdInterstitalRequesting)
                {
                    return;
                }
                if (!AdMob.isInterstitalReady())
                {
                    return;
                }
                print("CCC");
                print("-----------------  SHOW AD INTERSTITAL AT LAUNCH");
                NextPossibleAdInterLevel = MA.LevelPlayed + adInterGapLevel;
                NextPossibleAdInterSession = MA.SessionsPlayed + adInterGapSession;
                // Cleared so that a later interstitial receipt does not trigger another launch
                // show.
                adInterAtLaunch = false;
                AdMob.displayInterstital();
            }
        }
        else
        {
            if (MA.LevelPlayedAbs < MA.LevelAdResumeIn)
            {
                print(MA.LevelAdResumeIn - MA.LevelPlayedAbs);
                return;
            }
            if (!MA.IOSisLive && MA.isOnIOS)
            {
                return;
            }
            if (MA.LevelPlayedAbs < 4)
            {
                return;
            }
            // On level 1 of the first session, the limits are only armed. With gaps of 4 and 2,
            // the next level becomes 5 and the next session becomes 3, and nothing is shown.
            if (MA.SessionsPlayed == 1)
            {
                if (MA.LevelPlayed == 1)
                {
                    NextPossibleAdInterLevel = MA.LevelPlayed + adInterGapLevel;
                    NextPossibleAdInterSession = MA.SessionsPlayed + adInterGapSession;
                    return;
                }
                else if (MA.LevelPlayed < NextPossibleAdInterLevel)
                {
                    return;
                }
            }
            if (MA.LevelPlayed < NextPossibleAdInterLevel)
            {
                return;
            }
            // The session gap is not checked in the first session. With SessionsPlayed 2 and a
            // limit of 3, the call returns; from session 3 on it goes through.
            if (MA.SessionsPlayed > 1 && MA.SessionsPlayed < NextPossibleAdInterSession)
            {
                return;
            }
            // A received self-promo takes priority over an AdMob interstitial.
            if (selfPromoRecieved)
            {
                print("-----------------  SHOW SELF PROMO");
                MA.comSelfPromo.ShowSelfPromo();
                NextPossibleAdInterLevel = MA.LevelPlayed + adInterGapLevel;
                NextPossibleAdInterSession = MA.SessionsPlayed + adInterGapSession;
                selfPromoRecieved = selfPromoRequesting = false;
            }
            else
            {
                if (AdInterstitalRequesting)
                {
                    return;
                }
                if (!AdMob.isInterstitalReady())
                {
                    return;
                }
                MT.PrintObjects(">>B", MA.LevelPlayed, NextPossibleAdInterLevel, "|", MA.SessionsPlayed, NextPossibleAdInterSession);
                print("-----------------  SHOW AD INTERSTITAL");
                // Both limits move forward before the ad is displayed. At level 7 with a gap of 4,
                // the next allowed level is 11.
                NextPossibleAdInterLevel = MA.LevelPlayed + adInterGapLevel;
                NextPossibleAdInterSession = MA.SessionsPlayed + adInterGapSession;
                AdMob.displayInterstital();
                MT.PrintObjects(">>>C", MA.LevelPlayed, NextPossibleAdInterLevel, "|", MA.SessionsPlayed, NextPossibleAdInterSession);
            }
        }
    }

    void CBkAdBannerRecieved()
    {
        print(">>>>>>>>>>>> Received Ad");
        AdBannerShowing = true;
        AdBannerRequesting = false;
    }

    void CBkAdBannerFailed(string str)
    {
        print(">>>>>>>>>>>> Failed To Receive Ad : " + str);

        AdBannerShowing = false;
        AdBannerRequesting = false;
        // A failed banner triggers a new request at once, which still goes through all of
        // CreateAdBanner's checks.
        CreateAdBanner();
    }

    void CBkAdInterstitialReceived()
    {
        print(">>>>>>>>>>>> Received Interstitial Ad");
        AdInterstitalRequesting = false;
        // On the launch path, the interstitial is shown as soon as it arrives.
        if (adInterAtLaunch)
        {
            ShowAdInterstital();
        }
    }

    void CBkAdInterstitialFailed(string str)
    {
        print(">>>>>>>>>>>> Failed To Receive Interstitial Ad : " + str);
        AdInterstitalRequesting = false;
        // The retry goes back through RequestAdInterstital, so it may start a self-promo download
        // instead.
        RequestAdInterstital();
    }

    private bool selfPromoRecieved = false;
    /// <summary>
    /// Downloads one text file for each name in the semicolon-separated list and reads the
    /// [gameName], [tagLine], [bragIMG] and [brag] lines into a SelfPromoGame. It fetches the image
    /// as well, then stores the game in MA's two self-promo slots.
    /// </summary>
    IEnumerator ProcessSelfPromo(string str)
    {
        string[] allGames = str.Split(";"[0]);
        for (int i = 0; i < allGames.Length; i++)
        {
            WWW wsp = new WWW("https://games.studio.example/data/" + allGames[i] + ".txt");
            yield return wsp;
            if (wsp.error == null)
            {
                SelfPromoGame spGame = new SelfPromoGame();

                // All spaces are removed before parsing. A name written as My%20Game still comes
                // out as "My Game", because the line is unescaped again when the name is read.
                string allInfos = wsp.text.Replace(" ", string.Empty);
                string[] allLines = allInfos.Split("\n" [0]);
                for (int ll = 0; ll < allLines.Length; ll++)
                {
                    string line = allLines[ll];
                    // Escaping turns any carriage return or line feed into an encoded form, which
                    // the next replacements strip; unescaping then restores the rest of the line.
                    line = WWW.EscapeURL(line);
                    line = line.Replace("\n", string.Empty);
                    line = line.Replace("%0d", string.Empty);
                    line = line.Replace("%0a", string.Empty);
                    line = WWW.UnEscapeURL(line);
                    if (line.Contains("[gameName]"))
                    {
                        spGame.spName = WWW.UnEscapeURL(line.Replace("[gameName]", string.Empty));
                    }
                    if (line.Contains("[tagLine]"))
                    {
                        spGame.spTagLine = WWW.UnEscapeURL(line.Replace("[tagLine]", string.Empty));
                    }
                    if (line.Contains("[bragIMG]"))
                    {
                        spGame.spImg = line.Replace("[bragIMG]", string.Empty);
                    }
                    if (line.Contains("[brag]"))
                    {
                        spGame.spLink = line.Replace("[brag]", string.Empty);
                    }
                    // This check sits inside the line loop, so once the image URL is known the
                    // image is downloaded on that line and again on each later line of the same
                    // file.
                    if (!string.IsNullOrEmpty(spGame.spImg))
                    {
                        WWW wimg = new WWW(spGame.spImg);
                        yield return wimg;
                        if (wimg.error == null)
                        {
                            spGame.spImgTex = wimg.texture;
                        }
                    }
                }

                // The first game fills slot A. Once A is set, every later game overwrites B, so
                // with three files B ends up holding the third.
                if (MA.selfPromoGameA == null)
                {
                    MA.selfPromoGameA = spGame;
                }
                else
                {
                    MA.selfPromoGameB = spGame;
                }
            }
        }
        // The receipt is reported only when at least one slot holds a game.
        if (MA.selfPromoGameA != null || MA.selfPromoGameB != null)
        {
            selfPromoRequesting = false;
            selfPromoRecieved = true;
        }
        print("selfPromoRecieved: " + selfPromoRecieved);

        // On the launch path, whatever is ready is shown once all downloads have finished.
        if (adInterAtLaunch)
        {
            ShowAdInterstital();
        }
    }
}

// Stand-in for the ad plug-in (AdMob): no ads are fetched. A banner request is answered by
// receivedAdEvent and an interstitial request by interstitialReceivedAdEvent, each on a later frame;
// a request without an ad id fails instead. Each request is printed.
using System;
using UnityEngine;

public enum AdMobBanner { Banner, Smart }

public enum AdMobLocation { TOP, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight, OriginCenter }

public static class AdMob
{
	public static event Action receivedAdEvent;
	public static event Action<string> failedToReceiveAdEvent;
	public static event Action interstitialReceivedAdEvent;
	public static event Action<string> interstitialFailedToReceiveAdEvent;

	static bool bannerRequested, interstitialReady;

	internal static void Reset()
	{
		receivedAdEvent = interstitialReceivedAdEvent = null;
		failedToReceiveAdEvent = interstitialFailedToReceiveAdEvent = null;
		bannerRequested = interstitialReady = false;
	}

	public static void createBanner(string iosId, string androidId, AdMobBanner type, AdMobLocation location)
	{
		bannerRequested = true;
		Debug.Log("AdMob: banner requested, " + type + " at " + location + ", id " + androidId);
		Engine.Later(() => {
			if (string.IsNullOrEmpty(androidId)) failedToReceiveAdEvent("no ad id");
			else if (bannerRequested) receivedAdEvent();
		});
	}

	public static void destroyBanner() { bannerRequested = false; }

	public static void requestInterstital(string androidId, string iosId)
	{
		Debug.Log("AdMob: interstitial requested, id " + androidId);
		Engine.Later(() => {
			if (string.IsNullOrEmpty(androidId)) { interstitialFailedToReceiveAdEvent("no ad id"); return; }
			interstitialReady = true;
			interstitialReceivedAdEvent();
		});
	}

	public static bool isInterstitalReady() { return interstitialReady; }

	public static void displayInterstital()
	{
		interstitialReady = false;
		Debug.Log("AdMob: interstitial shown");
	}
}

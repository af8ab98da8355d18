// Stand-in for Stan's Assets GoogleMobileAd: after Init an interstitial is ready; showing it opens it and closes it on a later frame.
using System;
using UnityEngine;

public enum GADBannerSize
{
	SMART_BANNER
}

public interface GoogleMobileAdBanner
{
	bool IsOnScreen { get; }
	void Hide();
	void Show();
}

public class GoogleMobileAdInterface
{
	public Action OnInterstitialOpened;
	public Action OnInterstitialClosed;
	public Action OnRewardedVideoAdOpened;
	public Action OnRewardedVideoAdClosed;
	public Action<string, int> OnRewarded;
}

public static class GoogleMobileAd
{
	static readonly GoogleMobileAdInterface m_controller = new GoogleMobileAdInterface();
	static bool inited;
	static bool interstitialLoaded;

	public static GoogleMobileAdInterface controller
	{
		get { return m_controller; }
	}

	public static bool IsInterstitialReady
	{
		get { return interstitialLoaded; }
	}

	public static void Init()
	{
		inited = true;
	}

	public static void AddTestDevice(string deviceId)
	{
	}

	public static GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Banner banner = new Banner();
		banner.Show();
		return banner;
	}

	public static void LoadInterstitialAd()
	{
		interstitialLoaded = inited;
	}

	// Loads an interstitial and shows it as soon as it is loaded.
	public static void StartInterstitialAd()
	{
		LoadInterstitialAd();
		if (interstitialLoaded)
		{
			ShowInterstitialAd();
		}
	}

	public static void ShowInterstitialAd()
	{
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		Console.WriteLine("[ads] interstitial shown");
		if (m_controller.OnInterstitialOpened != null)
		{
			m_controller.OnInterstitialOpened();
		}
		// The player closes the ad later, not within this call.
		PluginCallbacks.Later(() =>
		{
			if (m_controller.OnInterstitialClosed != null)
			{
				m_controller.OnInterstitialClosed();
			}
		});
	}

	class Banner : GoogleMobileAdBanner
	{
		bool onScreen;

		public bool IsOnScreen
		{
			get { return onScreen; }
		}

		public void Hide()
		{
			onScreen = false;
		}

		public void Show()
		{
			if (!onScreen) Console.WriteLine("[ads] banner shown");
			onScreen = true;
		}
	}
}

// Stand-in for the Zensatra advert SDK (banners and rewarded movies). No advert network is reached:
// a banner is an object on the screen at its position, shown, hidden, reloaded and destroyed; a movie
// is readied, then plays for MOVIE_TIME seconds on the screen unless its close button is touched,
// and its callback is told whether it played to the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensatra.Ad
{
	public static class AdConfig
	{
		internal static string appId;

		public static void Init(string appId, string version) { AdConfig.appId = appId; }
	}

	public static class AdPlugin
	{
		public enum Position { Top, Bottom }
	}

	public class AdManager
	{
		public const float MOVIE_TIME = 15f;
		const string DEFAULT_TYPE = "default";
		static readonly Dictionary<string, AdManager> instances = new Dictionary<string, AdManager>();

		readonly string adType;
		GameObject banner;
		bool movieReady;
		public bool isInitialized { get; private set; }
		int adCount;

		AdManager(string adType) { this.adType = adType; }

		public static AdManager instance { get { return GetInstance(DEFAULT_TYPE); } }

		public static AdManager GetInstance(string adType)
		{
			if (!instances.TryGetValue(adType, out AdManager m)) instances[adType] = m = new AdManager(adType);
			return m;
		}

		// The network is known once the app is registered with AdConfig.Init.
		public void GetAdNetwork() { if (AdConfig.appId != null) isInitialized = true; }

		public void CreateBanner(AdPlugin.Position position, bool visible)
		{
			if (!isInitialized) return;
			DestroyBanner();
			banner = new GameObject("ad_banner_" + (position == AdPlugin.Position.Top ? "top" : "bottom"));
			banner.AddComponent<UILabel>().text = adType + " #" + (++adCount);
			banner.SetActive(visible);
		}

		public void SetVisible(bool visible) { if (banner != null) banner.SetActive(visible); }

		public void DestroyBanner()
		{
			if (banner != null) UnityEngine.Object.Destroy(banner);
			banner = null;
		}

		// A new advert is fetched into the banner.
		public void Reload() { if (banner != null) banner.GetComponent<UILabel>().text = adType + " #" + (++adCount); }

		// A movie is loaded once the app is registered with AdConfig.Init.
		public void ReadyMovie() { if (AdConfig.appId != null) movieReady = true; }

		public bool IsReadyMovie() { return movieReady; }

		public void ShowMovie(Action<bool> callback)
		{
			if (!movieReady)
			{
				callback(false);
				return;
			}
			movieReady = false;
			GameObject movie = new GameObject("ad_movie");
			movie.AddComponent<UILabel>().text = "movie";
			movie.AddComponent<AdMoviePlayer>().callback = callback;
			new GameObject("ad_movie_close").transform.SetParent(movie.transform, false);
			movie.transform.Find("ad_movie_close").gameObject.AddComponent<AdMovieClose>();
		}
	}

	public class AdMoviePlayer : MonoBehaviour
	{
		internal Action<bool> callback;
		float playTime;

		void Update()
		{
			playTime += Time.deltaTime;
			if (playTime >= AdManager.MOVIE_TIME) End(true);
		}

		internal void End(bool toTheEnd)
		{
			if (callback == null) return;
			Action<bool> c = callback;
			callback = null;
			Destroy(gameObject);
			c(toTheEnd);
		}
	}

	// Touching close ends the movie before its end.
	public class AdMovieClose : MonoBehaviour
	{
		void OnClick() { transform.parent.GetComponent<AdMoviePlayer>().End(false); }
	}
}

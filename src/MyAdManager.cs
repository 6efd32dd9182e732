/*
 * Shows and hides a top and a bottom Zensatra ad banner from a Unity component that persists
 * across scene loads. SetVisible and SetVisibleBottom toggle an existing banner or, when none is
 * held, start a coroutine that fetches an ad manager, polls each frame until it reports
 * initialized, then creates the banner. loadEndFlag is false while a top-banner load is running.
 * destroy hides and releases both banners so later show calls load them again.
 */
using UnityEngine;
using System.Collections;
using Zensatra.Ad;

public class MyAdManager : MonoBehaviour
{
	private const string AD_TYPE_BOTTOM = "zensatra";

	private AdManager adManager;
	private AdPlugin.Position position;

	private AdManager adManagerBottom;
	private AdPlugin.Position positionBottom;
	
	bool initialized;
	bool activeFlag;
	public bool loadEndFlag = true;

	void Start()
	{
		DontDestroyOnLoad (this);
	}

	public void InitStart()
	{
		StartCoroutine(Init());
	}

	public IEnumerator Init()
	{
		AdConfig.Init("legion2", Application.version);
		yield return null;
	}

	public void destroy()
	{
		if (adManager != null)
		{
			adManager.SetVisible(false);
			adManager.DestroyBanner();
			// Clearing the reference makes the next SetVisible(true) start a new load.
			adManager = null;
		}
		
		if (adManagerBottom != null)
		{
			adManagerBottom.SetVisible(false);
			adManagerBottom.DestroyBanner();
			adManagerBottom = null;
		}
	}

	public IEnumerator GetBanner(bool _active)
	{
		activeFlag = _active;
		// The field is set before the wait, so SetVisible calls during the wait update activeFlag
		// instead of starting another load.
		adManager = AdManager.instance;
		position = AdPlugin.Position.Top;
		adManager.GetAdNetwork();

		// Wait until AdManager is Initialized
		while (!adManager.isInitialized)
		{
			yield return null;
		}
		// Uses the latest activeFlag, so a hide requested during initialization creates the banner
		// hidden.
		adManager.CreateBanner(position, activeFlag);
		
		yield return null;
		loadEndFlag = true;
	}

	public IEnumerator GetBannerBottom(bool _active)
	{
		adManagerBottom = AdManager.GetInstance(AD_TYPE_BOTTOM);
		positionBottom = AdPlugin.Position.Bottom;
		adManagerBottom.GetAdNetwork();
		
		// Wait until AdManager is Initialized
		while (!adManagerBottom.isInitialized)
		{
			yield return null;
		}
		adManagerBottom.CreateBanner(positionBottom, _active);
	}


	public void SetVisible(bool _active)
	{
		if (DefineData.FLAG_USE_AD_BANNER == 1)
		{
			if (adManager != null)
			{
				activeFlag = _active;
				adManager.SetVisible(_active);
			}
			else
			{
				// Hiding a banner that doesn't exist yet does nothing.
				if (_active)
				{
					loadEndFlag = false;
					StartCoroutine(GetBanner(_active));
				}
			}
		}
	}

	public void SetVisibleBottom(bool _active)
	{
		if (DefineData.FLAG_USE_AD_BANNER == 1)
		{
			if (adManagerBottom != null)
			{
				adManagerBottom.SetVisible(_active);
			}
			else
			{
				// Unlike the top banner, this starts a load even when hiding, creating the bottom
				// banner hidden. Calls made before the load finishes each start another coroutine,
				// because adManagerBottom is still null.
				StartCoroutine(GetBannerBottom(_active));
			}
		}
	}

	/// <summary>
	/// Only the top banner is reloaded.
	/// </summary>
	public void ReLoad()
	{
		if (adManager != null)
		{
			adManager.Reload();
		}
	}
}

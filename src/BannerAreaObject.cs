using UnityEngine;
using System.Collections;

/// <summary>
/// バナー広告の表示域
/// Shows and hides the top and bottom advert banners through MyAdManager. A screen that draws no
/// banners (setDrawBanner(false)) or a pause keeps them hidden; AREA_HEIGHT is the height the top
/// banner takes from the screen.
/// </summary>
public class BannerAreaObject : MonoBehaviour {
	public const float AREA_HEIGHT = 100f;
	private static BannerAreaObject instance;
	private static bool pauseFlag;
	private bool drawFlag = true;
	private MyAdManager myAdManager;

	public static BannerAreaObject Get() {
		if( instance == null ) {
			GameObject obj = new GameObject( "banner_area" );
			instance = obj.AddComponent<BannerAreaObject>();
			instance.myAdManager = obj.AddComponent<MyAdManager>();
			instance.myAdManager.InitStart();
		}
		return instance;
	}

	public static bool checkDraw() {
		return DefineData.FLAG_USE_AD_BANNER == 1 && Get().drawFlag;
	}

	public static void setPause( bool _flag ) {
		pauseFlag = _flag;
	}

	public void setDrawBanner( bool _flag ) {
		drawFlag = _flag;
		setBannerActice( _flag, 0f );
	}

	/// <summary>
	/// After _delay seconds; a later call replaces one still waiting.
	/// </summary>
	public void setBannerActice( bool _active, float _delay ) {
		StopAllCoroutines();
		StartCoroutine( setVisible( _active, _delay ) );
	}

	private IEnumerator setVisible( bool _active, float _delay ) {
		if( 0f < _delay ) {
			yield return new WaitForSeconds( _delay );
		}
		bool visible = _active && drawFlag && ! pauseFlag;
		myAdManager.SetVisible( visible );
		myAdManager.SetVisibleBottom( visible );
	}
}

using UnityEngine;

/// <summary>
/// 戦闘ウインドウ: the band that opens over the map while a battle plays, with the attribute
/// plate of each side and the skip button.
/// </summary>
public class BattleWindow : MonoBehaviour
{
	public const float WINDOW_HEIGHT = 400f;
	const float OPEN_TIME = 0.6f;

	UISprite plateLeft;
	UISprite plateRight;
	GameObject skipButton;
	float height;
	bool openFlag;
	bool skipFlag;

	// The window may sit inactive in the scene until it is first used, so its parts are found then.
	void Init()
	{
		if (skipButton != null)
		{
			return;
		}
		plateLeft = transform.Find("plate_left").GetComponent<UISprite>();
		plateRight = transform.Find("plate_right").GetComponent<UISprite>();
		skipButton = transform.Find("skip_button").gameObject;
		MyEventListener.Get(skipButton).onUp = onSkipButton;
	}

	void Update()
	{
		if (openFlag && height < WINDOW_HEIGHT)
		{
			height = Mathf.Min(WINDOW_HEIGHT, height + WINDOW_HEIGHT * Time.deltaTime / OPEN_TIME);
		}
	}

	// _skipEnable: スキップボタンを出すか
	public void open(bool _skipEnable)
	{
		Init();
		gameObject.SetActive(true);
		height = 0f;
		openFlag = true;
		skipFlag = false;
		skipButton.SetActive(_skipEnable);
	}

	public void close()
	{
		openFlag = false;
		gameObject.SetActive(false);
	}

	public float windowHeight()
	{
		return height;
	}

	public bool endOpen()
	{
		return WINDOW_HEIGHT <= height;
	}

	public bool checkSkip()
	{
		return skipFlag;
	}

	// 左右のユニットの属性
	public void setAttributePlate(int _leftAttribute, int _rightAttribute)
	{
		Init();
		plateLeft.spriteName = "battle_plate_" + _leftAttribute;
		plateRight.spriteName = "battle_plate_" + _rightAttribute;
	}

	void onSkipButton(GameObject _go)
	{
		skipFlag = true;
	}
}

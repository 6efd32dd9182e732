using UnityEngine;

/// <summary>
/// 戦闘カメラ: its view is clipped to the band the battle window has opened; the band's height
/// scales the view vertically against the fully open window.
/// </summary>
public class CameraBattle : MonoBehaviour
{
	public void clearClipScale()
	{
		transform.localScale = Vector3.one;
	}

	public void setClipHeight(float _height)
	{
		Util.set_scale(gameObject, transform.localScale.x, _height / BattleWindow.WINDOW_HEIGHT);
	}
}

/*
 * Shows a face, a name and one line of text, and hides again on a touch. It can be opened from a
 * fallen unit, from plain text, or from a gameOverSayData row. Callers poll checkFinish, which
 * turns false on each open and true on the touch.
 */
using UnityEngine;

/// <summary>
/// 戦闘で倒れたときのウインドウ: a face and a last line, closed by a touch.
/// </summary>
public class UiBattleDeadWindow : MonoBehaviour
{
	/// <summary>
	/// Starts true, so checkFinish reports finished before the first open.
	/// </summary>
	bool finishFlag = true;

	void OnClick()
	{
		finishFlag = true;
		gameObject.SetActive(false);
	}

	// 倒れたユニットの一言
	public void open(UnitObject _unit)
	{
		open(_unit.getParamCharaId(), _unit.getParamName(), _unit.getParamName() + "は倒れた");
	}

	// 顔（キャラセットID）、名前、セリフ
	public void open(int _charaSetId, string _name, string _text)
	{
		gameObject.SetActive(true);
		transform.Find("face").GetComponent<UISprite>().spriteName = "face_" + _charaSetId;
		transform.Find("name").GetComponent<UILabel>().text = _name;
		transform.Find("text").GetComponent<UILabel>().text = _text;
		finishFlag = false;
	}

	public void open(string _text)
	{
		// Uses -1 as the chara set id and an empty name when only a line of text is given.
		open(-1, string.Empty, _text);
	}

	// 決まったセリフ（_sayId: ゲームオーバーの種類、gameOverSayData の id）
	public void open(int _sayId)
	{
		// Find returns null when no row has that id, and the window then opens with empty text.
		string[] say = AssetBundleManager.instance.LoadMstDataRows("gameOverSayData.txt").Find(_values => int.Parse(_values[0]) == _sayId);
		open(-1, string.Empty, say != null ? say[1] : string.Empty);
	}

	public bool checkFinish()
	{
		return finishFlag;
	}
}

/*
 * Shows the legion's silver and gold amounts in two labels. Awake finds the labels, Start fills
 * them once, and UpdateText rereads the shared legion data so it can be called again after the
 * amounts change.
 */
using UnityEngine;

/// <summary>
/// ユーザーの所持金( 銀貨・金塊 )の表示
/// </summary>
public class UserStatusWindow2 : MonoBehaviour {

	private UILabel moneyLabel;
	private UILabel chargeLabel;

	void Awake() {
		moneyLabel = transform.Find( "label_money" ).GetComponent<UILabel>();
		chargeLabel = transform.Find( "label_charge" ).GetComponent<UILabel>();
	}

	void Start() {
		UpdateText();
	}

	public void UpdateText() {
		moneyLabel.text = "銀貨 " + UserLegionData.Get().getMoneyHand();
		chargeLabel.text = "金塊 " + UserLegionData.Get().getChargeMoneyHand();
	}
}

/// <summary>
/// 予約中のチュートリアル: tutorialState になったら開く
/// </summary>
public class TutorialReservData {
	public int tutorialId;
	public int tutorialState;
	public int other;
}

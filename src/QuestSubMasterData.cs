/// <summary>
/// サブクエスト( 章・節 )
/// Rows of questSubData.txt, in the form of the main quest's.
/// </summary>
public class QuestSubMasterData : QuestMainMasterData {

	private static QuestSubMasterData instance;

	public static new QuestSubMasterData Get {
		get {
			if( instance == null ) {
				instance = new QuestSubMasterData();
				instance.Load( "questSubData.txt" );
			}
			return instance;
		}
	}
}

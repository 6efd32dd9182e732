/// <summary>
/// NGUIのラベル( バトル画面のユニット名・レベル表示 )
/// </summary>
public class NGUILabel : UILabel {
}

/// <summary>
/// ランキング報酬アイテムの入手表示( 入手表示と同じ働き )
/// </summary>
public class RankingItemGetWindow : ItemGetWindow {
}

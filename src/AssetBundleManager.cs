using UnityEngine;

/// <summary>
/// アセットバンドル管理
/// Master data text is bundled with the game under Resources/MasterData.
/// </summary>
public class AssetBundleManager {
	public static AssetBundleManager instance = new AssetBundleManager();

	public TextAsset LoadMstDataResource( string _fileName ) {
		return Resources.Load<TextAsset>( "MasterData/" + System.IO.Path.GetFileNameWithoutExtension( _fileName ) );
	}
}

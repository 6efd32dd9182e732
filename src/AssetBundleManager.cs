/*
 * Reads master data text bundled as resources and splits it into comma-separated rows; the single
 * shared instance serves both the raw asset and the parsed rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// アセットバンドル管理
/// Master data text is bundled with the game under Resources/MasterData.
/// </summary>
public class AssetBundleManager {
	public static AssetBundleManager instance = new AssetBundleManager();

	public TextAsset LoadMstDataResource( string _fileName ) {
		// Only the bare file name is used, so "data/items.csv" loads "MasterData/items".
		return Resources.Load<TextAsset>( "MasterData/" + Path.GetFileNameWithoutExtension( _fileName ) );
	}

	/// <summary>
	/// マスターデータの行（カンマ区切り）。空行で終わり、ファイルが無ければ空
	/// </summary>
	public List<string[]> LoadMstDataRows( string _fileName ) {
		List<string[]> rows = new List<string[]>();
		TextAsset file = LoadMstDataResource( _fileName );
		if( file == null ) return rows;
		StringReader reader = new StringReader( file.text );
		string line;
		// Reading stops at the first empty line, so rows after a blank line are never returned.
		while( ( line = reader.ReadLine() ) != null && line.Length != 0 ) {
			rows.Add( line.Split( ',' ) );
		}
		return rows;
	}
}

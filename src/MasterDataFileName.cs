/*
 * Saves and loads master data text as <name>.txt in a MasterData folder under the persistent data
 * path. Saving creates the folder and overwrites the file, and loading returns null when no file
 * exists.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// サーバから受け取ったマスターデータの保存ファイル
/// </summary>
public class MasterDataFileName {
	public const string MASTER_SKILL = "MstDataSkill";

	private static string getPath( string _fileName ) {
		return Path.Combine( Application.persistentDataPath, "MasterData", _fileName + ".txt" );
	}

	public static void saveMasterDataFile( string _fileName, string _data ) {
		Directory.CreateDirectory( Path.GetDirectoryName( getPath( _fileName ) ) );
		File.WriteAllText( getPath( _fileName ), _data );
	}

	/// <summary>
	/// 保存が無い時はnull
	/// </summary>
	public static string loadMasterDataFile( string _fileName ) {
		if( ! File.Exists( getPath( _fileName ) ) ) return null;
		return File.ReadAllText( getPath( _fileName ) );
	}
}

/*
 * Turns a string-keyed dictionary into one line of JSON, and turns such a line back into a
 * dictionary. GetDict parses the text with JsonDocument and hands the root to convert, which walks
 * it recursively. Nested objects become Dictionary<string, object>, arrays become List<object>,
 * and strings and booleans keep their values. Any other kind of value becomes null.
 */
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// サーバの辞書と一行のテキスト(JSON)の変換
/// </summary>
public class ConvertDictionary {

	public static string GetLine( Dictionary<string, object> _dic ) {
		return JsonSerializer.Serialize( _dic );
	}

	/// <summary>
	/// _numberFlag: numbers come back as long/double; otherwise as the text they were written in.
	/// </summary>
	public static Dictionary<string, object> GetDict( string _line, bool _numberFlag ) {
		using( JsonDocument document = JsonDocument.Parse( _line ) ) {
			// The root must be a JSON object, because an array or scalar root makes this cast
			// throw InvalidCastException.
			return (Dictionary<string, object>)convert( document.RootElement, _numberFlag );
		}
	}

	private static object convert( JsonElement _element, bool _numberFlag ) {
		switch( _element.ValueKind ) {
		case JsonValueKind.Object:
			Dictionary<string, object> dic = new Dictionary<string, object>();
			foreach( JsonProperty property in _element.EnumerateObject() ) {
				// If a key repeats in the text, the indexer makes the later value overwrite the
				// earlier one.
				dic[property.Name] = convert( property.Value, _numberFlag );
			}
			return dic;
		case JsonValueKind.Array:
			List<object> list = new List<object>();
			foreach( JsonElement item in _element.EnumerateArray() ) {
				list.Add( convert( item, _numberFlag ) );
			}
			return list;
		case JsonValueKind.String:
			return _element.GetString();
		case JsonValueKind.Number:
			// The raw text keeps the number as written, so "1.50" stays "1.50" rather than
			// becoming 1.5.
			if( ! _numberFlag ) return _element.GetRawText();
			long l;
			// Whole numbers in the long range come back as long, so 3 gives 3L, while 3.5 or 1e30
			// fall back to double.
			return _element.TryGetInt64( out l ) ? (object)l : _element.GetDouble();
		case JsonValueKind.True:
			return true;
		case JsonValueKind.False:
			return false;
		default:
			return null;
		}
	}
}

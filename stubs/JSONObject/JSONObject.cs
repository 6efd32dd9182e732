// Stand-in for the JSONObject library the game builds its JSON with: fields added in order and printed
// as one line; the JSON itself is written by Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	readonly JObject obj = new JObject();

	public void AddField(string name, int value) { obj.Add(name, value); }
	public void AddField(string name, float value) { obj.Add(name, value); }
	public void AddField(string name, bool value) { obj.Add(name, value); }
	public void AddField(string name, string value) { obj.Add(name, value); }
	public void AddField(string name, JSONObject value) { obj.Add(name, value == null ? JValue.CreateNull() : value.obj); }

	public string print() { return obj.ToString(Formatting.None); }
	public override string ToString() { return print(); }
}

// Stand-in for the JSONObject plug-in, built on LitJson: parse a text, read a field, read a string.
using LitJson;

public class JSONObject
{
	private readonly JsonData data;

	public JSONObject(string json) : this(JsonMapper.ToObject(json))
	{
	}

	private JSONObject(JsonData data)
	{
		this.data = data;
	}

	public JSONObject GetField(string name)
	{
		return data != null && data.IsObject && data.ContainsKey(name) ? new JSONObject(data[name]) : null;
	}

	public string str
	{
		get { return data != null && data.IsString ? (string)data : null; }
	}
}

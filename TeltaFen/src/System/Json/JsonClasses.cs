/*
 * Defines the JSON value kinds and a callback type taking a JsonObject.
 */
namespace System.Json
{
	public enum JsonType
	{
		String,
		Object,
		Array,
		Number,
		Bool,
		Null
	}

    public delegate void SetProperties(JsonObject Property);
}

// Replacement for SimpleJSON, the JSON reader that LoadData uses: only the members it calls, over System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string json) => new JSONNode(JsonDocument.Parse(json).RootElement);
    }

    // An absent key or index is an empty node.
    public class JSONNode
    {
        private readonly JsonElement element;

        public JSONNode(JsonElement element) { this.element = element; }

        public JSONNode this[string key] => new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) ? value : default);

        public JSONNode this[int index] => new JSONNode(index >= 0 && index < Count ? element[index] : default);

        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

        public string Value => element.ValueKind switch
        {
            JsonValueKind.String => element.GetString(),
            JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => element.GetRawText(),
            _ => ""
        };

        public float AsFloat => float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0;

        public int AsInt => int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : (int)AsFloat;

        public static implicit operator string(JSONNode node) => node.Value;
    }
}

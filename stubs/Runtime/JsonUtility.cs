// Stand-in for the engine's JsonUtility: fills the public fields of serializable classes (the engine cannot be had here).
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine;

public static class JsonUtility
{
    static readonly JsonSerializerOptions options = new() { IncludeFields = true, Converters = { new TextOrNumber() } };

    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

    // A string field also takes a number, written as it stands.
    sealed class TextOrNumber : JsonConverter<string>
    {
        public override string Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) =>
            r.TokenType == JsonTokenType.Number ? Encoding.UTF8.GetString(r.ValueSpan) : r.GetString();

        public override void Write(Utf8JsonWriter w, string value, JsonSerializerOptions o) => w.WriteStringValue(value);
    }
}

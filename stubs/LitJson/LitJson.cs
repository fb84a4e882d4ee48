// Stand-in for the LitJson plug-in (JsonMapper, JsonData), handing the work to Newtonsoft.Json with LitJson's rules: public fields and properties, enums as numbers, lists replaced, unknown members skipped, values read through implicit conversion operators.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
            EqualityComparer = ReferenceEqualityComparer.Instance,
            Converters = { new ImplicitOperatorConverter() }
        };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }

        public static T ToObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }

        public static JsonData ToObject(string json) { return new JsonData(JsonConvert.DeserializeObject<JToken>(json, settings)); }
    }

    public class JsonData
    {
        readonly JToken token;

        internal JsonData(JToken token) { this.token = token; }

        public JsonData this[string name] {
            get {
                JToken value;
                if (!(token is JObject obj) || !obj.TryGetValue(name, out value)) throw new KeyNotFoundException(name);
                return new JsonData(value);
            }
        }

        public static explicit operator string(JsonData data) {
            if (data.token.Type != JTokenType.String) throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            return (string)data.token;
        }
    }

    class ImplicitOperatorConverter : JsonConverter
    {
        static readonly Type[] plain = { typeof(int), typeof(long), typeof(double), typeof(float), typeof(bool), typeof(string) };

        static readonly ConcurrentDictionary<(Type, bool), MethodInfo> found = new ConcurrentDictionary<(Type, bool), MethodInfo>();

        static MethodInfo Find(Type t, bool fromPlain) { return found.GetOrAdd((t, fromPlain), k => Search(k.Item1, k.Item2)); }

        static MethodInfo Search(Type t, bool fromPlain) {
            if (t.IsPrimitive || t.Assembly == typeof(object).Assembly || t.Assembly == typeof(JToken).Assembly) return null;
            return t.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == "op_Implicit" &&
                (fromPlain ? m.ReturnType == t && plain.Contains(m.GetParameters()[0].ParameterType)
                           : m.GetParameters()[0].ParameterType == t && plain.Contains(m.ReturnType)));
        }

        public override bool CanConvert(Type objectType) { return Find(objectType, true) != null; }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            MethodInfo op = Find(objectType, true);
            object value = serializer.Deserialize(reader, op.GetParameters()[0].ParameterType);
            return op.Invoke(null, new[] { value });
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            MethodInfo op = Find(value.GetType(), false);
            if (op == null) throw new JsonSerializationException("No conversion to a JSON value for " + value.GetType());
            serializer.Serialize(writer, op.Invoke(null, new[] { value }));
        }
    }
}

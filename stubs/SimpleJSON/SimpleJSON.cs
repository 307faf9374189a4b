// Stand-in for the SimpleJSON library: a node tree parsed by System.Text.Json and written back as JSON.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON {
	public static class JSON {
		static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

		public static JSONNode Parse(string text) {
			using (JsonDocument doc = JsonDocument.Parse(text, options)) return convert(doc.RootElement);
		}

		static JSONNode convert(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					JSONClass o = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = convert(p.Value);
					return o;
				case JsonValueKind.Array:
					JSONArray a = new JSONArray();
					foreach (JsonElement c in e.EnumerateArray()) a[-1] = convert(c);
					return a;
				case JsonValueKind.String: return new JSONData(e.GetString());
				case JsonValueKind.Null: return null;
				default: return new JSONData(e.GetRawText(), false);
			}
		}

		static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal static string quote(string s) { return JsonSerializer.Serialize(s, plain); }
		internal static string write(JSONNode n) { return n == null ? "null" : n.ToString(); }
	}

	public abstract class JSONNode {
		public virtual JSONNode this[int index] { get { return null; } set { } }
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual IEnumerable<JSONNode> Children { get { return Enumerable.Empty<JSONNode>(); } }
		public virtual IEnumerable<string> Keys { get { return Enumerable.Empty<string>(); } }
		public virtual JSONNode Remove(string key) { return null; }
		public JSONArray AsArray { get { return this as JSONArray; } }

		public static implicit operator JSONNode(string s) { return s == null ? null : new JSONData(s); }
		public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }
	}

	public class JSONData : JSONNode {
		string value;
		bool quoted;

		public JSONData(string value) : this(value, true) { }
		internal JSONData(string value, bool quoted) { this.value = value; this.quoted = quoted; }

		public override string Value { get { return value; } set { this.value = value; quoted = true; } }
		public override string ToString() { return quoted ? JSON.quote(value) : value; }
	}

	public class JSONArray : JSONNode {
		readonly List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int index] {
			get { return index >= 0 && index < list.Count ? list[index] : null; }
			set { if (index >= 0 && index < list.Count) list[index] = value; else list.Add(value); }
		}
		public override int Count { get { return list.Count; } }
		public override IEnumerable<JSONNode> Children { get { return list; } }
		public override string ToString() { return "[" + string.Join(",", list.Select(JSON.write)) + "]"; }
	}

	public class JSONClass : JSONNode {
		readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key] {
			// A missing key gives null in this stub, so chained lookups like node["a"]["b"] throw;
			// real SimpleJSON returns a lazy placeholder node instead.
			get { JSONNode n; return dict.TryGetValue(key, out n) ? n : null; }
			set { dict[key] = value; }
		}
		public override JSONNode this[int index] {
			get { return index >= 0 && index < dict.Count ? dict.ElementAt(index).Value : null; }
		}
		public override int Count { get { return dict.Count; } }
		public override IEnumerable<JSONNode> Children { get { return dict.Values; } }
		public override IEnumerable<string> Keys { get { return dict.Keys; } }
		public override JSONNode Remove(string key) {
			JSONNode n;
			return dict.Remove(key, out n) ? n : null;
		}
		public override string ToString() {
			return "{" + string.Join(",", dict.Select(p => JSON.quote(p.Key) + ":" + JSON.write(p.Value))) + "}";
		}
	}
}

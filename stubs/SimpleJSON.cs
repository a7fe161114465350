// Small replacement for the SimpleJSON library (no registry serves it): the members the game
// reads, with the parsing handed to System.Text.Json. A missing key or index gives an empty node.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement valor;

		internal JSONNode(JsonElement valor) { this.valor = valor; }

		public JSONNode this[string key]
		{
			get { return valor.ValueKind == JsonValueKind.Object && valor.TryGetProperty(key, out JsonElement v) ? new JSONNode(v) : new JSONNode(default); }
		}

		/// <summary>For an object, the value at that position in the file's order.</summary>
		public JSONNode this[int index]
		{
			get
			{
				if (index < 0 || index >= Count) return new JSONNode(default);
				return new JSONNode(valor.ValueKind == JsonValueKind.Array ? valor[index] : valor.EnumerateObject().ElementAt(index).Value);
			}
		}

		public int Count
		{
			get
			{
				if (valor.ValueKind == JsonValueKind.Array) return valor.GetArrayLength();
				return valor.ValueKind == JsonValueKind.Object ? valor.EnumerateObject().Count() : 0;
			}
		}

		public int AsInt { get { return valor.ValueKind == JsonValueKind.Number ? (int)valor.GetDouble() : 0; } }

		public static implicit operator string(JSONNode nodo)
		{
			return nodo.valor.ValueKind == JsonValueKind.String ? nodo.valor.GetString() : nodo.valor.ValueKind == JsonValueKind.Undefined ? "" : nodo.valor.GetRawText();
		}
	}

	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument documento = JsonDocument.Parse(aJSON))
			{
				return new JSONNode(documento.RootElement.Clone());
			}
		}
	}
}

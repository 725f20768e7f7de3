// Stand-in for the JSON helper class the project uses (JSON.JsonDecode / JSON.JsonEncode): objects
// decode to Hashtable, arrays to ArrayList, numbers to boxed float, plus string, bool and null.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

public static class JSON
{
	/// <summary>Parses one JSON value; malformed text (or null) gives null, which callers test for.</summary>
	public static object JsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			int i = 0;
			object value = ParseValue(json, ref i);
			SkipSpace(json, ref i);
			if (i < json.Length) throw Error(i, "text after the value");
			return value;
		}
		catch (FormatException)
		{
			return null;
		}
	}

	/// <summary>Writes IDictionary as an object, IList as an array, numbers in invariant form.</summary>
	public static string JsonEncode(object value)
	{
		StringBuilder sb = new StringBuilder();
		Encode(value, sb);
		return sb.ToString();
	}

	static FormatException Error(int i, string what)
	{
		return new FormatException("JSON: " + what + " at position " + i);
	}

	static void SkipSpace(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static object ParseValue(string s, ref int i)
	{
		SkipSpace(s, ref i);
		if (i >= s.Length) throw Error(i, "missing value");
		char c = s[i];
		if (c == '{') return ParseObject(s, ref i);
		if (c == '[') return ParseArray(s, ref i);
		if (c == '"') return ParseString(s, ref i);
		if (c == '-' || (c >= '0' && c <= '9')) return ParseNumber(s, ref i);
		if (Word(s, ref i, "true")) return true;
		if (Word(s, ref i, "false")) return false;
		if (Word(s, ref i, "null")) return null;
		throw Error(i, "unexpected character '" + c + "'");
	}

	static bool Word(string s, ref int i, string word)
	{
		if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
		i += word.Length;
		return true;
	}

	static Hashtable ParseObject(string s, ref int i)
	{
		Hashtable table = new Hashtable();
		i++;
		SkipSpace(s, ref i);
		if (i < s.Length && s[i] == '}') { i++; return table; }
		while (true)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length || s[i] != '"') throw Error(i, "expected a key");
			string key = ParseString(s, ref i);
			SkipSpace(s, ref i);
			if (i >= s.Length || s[i] != ':') throw Error(i, "expected ':'");
			i++;
			table[key] = ParseValue(s, ref i);
			SkipSpace(s, ref i);
			if (i < s.Length && s[i] == ',') { i++; continue; }
			if (i < s.Length && s[i] == '}') { i++; return table; }
			throw Error(i, "expected ',' or '}'");
		}
	}

	static ArrayList ParseArray(string s, ref int i)
	{
		ArrayList list = new ArrayList();
		i++;
		SkipSpace(s, ref i);
		if (i < s.Length && s[i] == ']') { i++; return list; }
		while (true)
		{
			list.Add(ParseValue(s, ref i));
			SkipSpace(s, ref i);
			if (i < s.Length && s[i] == ',') { i++; continue; }
			if (i < s.Length && s[i] == ']') { i++; return list; }
			throw Error(i, "expected ',' or ']'");
		}
	}

	static string ParseString(string s, ref int i)
	{
		StringBuilder sb = new StringBuilder();
		i++;
		while (i < s.Length)
		{
			char c = s[i++];
			if (c == '"') return sb.ToString();
			if (c != '\\') { sb.Append(c); continue; }
			if (i >= s.Length) break;
			char e = s[i++];
			switch (e)
			{
				case '"': sb.Append('"'); break;
				case '\\': sb.Append('\\'); break;
				case '/': sb.Append('/'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u':
					int code;
					if (i + 4 > s.Length || !int.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
						throw Error(i, "bad \\u escape");
					sb.Append((char)code);
					i += 4;
					break;
				default: throw Error(i - 1, "bad escape");
			}
		}
		throw Error(i, "unterminated string");
	}

	static object ParseNumber(string s, ref int i)
	{
		int start = i;
		while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
		double d;
		if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			throw Error(start, "bad number");
		return (float)d;
	}

	static void Encode(object value, StringBuilder sb)
	{
		if (value == null) { sb.Append("null"); return; }
		if (value is string str) { EncodeString(str, sb); return; }
		if (value is bool b) { sb.Append(b ? "true" : "false"); return; }
		if (value is char ch) { EncodeString(ch.ToString(), sb); return; }
		if (value is IDictionary dict)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in dict)
			{
				if (!first) sb.Append(',');
				first = false;
				EncodeString(e.Key.ToString(), sb);
				sb.Append(':');
				Encode(e.Value, sb);
			}
			sb.Append('}');
			return;
		}
		if (value is IList list)
		{
			sb.Append('[');
			for (int k = 0; k < list.Count; k++)
			{
				if (k > 0) sb.Append(',');
				Encode(list[k], sb);
			}
			sb.Append(']');
			return;
		}
		if (value is Enum) { sb.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture)); return; }
		if (value is float f) { sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); return; }
		if (value is double d) { sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return; }
		if (value is IConvertible conv)
		{
			TypeCode tc = conv.GetTypeCode();
			if (tc >= TypeCode.SByte && tc <= TypeCode.Decimal) sb.Append(conv.ToString(CultureInfo.InvariantCulture));
			else EncodeString(conv.ToString(CultureInfo.InvariantCulture), sb);
			return;
		}
		throw new ArgumentException("JSON: cannot encode a " + value.GetType().FullName);
	}

	static void EncodeString(string s, StringBuilder sb)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}
}

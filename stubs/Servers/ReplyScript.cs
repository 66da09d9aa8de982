// Stands in for the game's servers: the reply script of the platform and game server stand-ins. For a received
// (main, sub) pair it names the messages to send back, marshalled from JSON with the game's own Converter.
// Names (of ids, enum values, structs) are looked up at run time in the game's assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;

namespace Servers
{
	public class ReplyScript
	{
		public class Message
		{
			public uint Main, Sub;
			public byte[] Data;
		}

		public readonly List<Message> OnConnect = new List<Message>();
		public readonly Dictionary<(uint, uint), List<Message>> Replies = new Dictionary<(uint, uint), List<Message>>();

		static readonly Assembly s_game = typeof(Converter).Assembly;
		static readonly Dictionary<string, Type> s_primitives = new Dictionary<string, Type>
		{
			{ "byte", typeof(byte) }, { "sbyte", typeof(sbyte) }, { "short", typeof(short) }, { "ushort", typeof(ushort) },
			{ "int", typeof(int) }, { "uint", typeof(uint) }, { "long", typeof(long) }, { "ulong", typeof(ulong) },
			{ "float", typeof(float) }, { "double", typeof(double) },
		};

		/// <summary>Reads a script file: { "platform": SERVER, "game": SERVER }, by server name.</summary>
		public static Dictionary<string, ReplyScript> Load(string path)
		{
			return ParseAll(File.ReadAllText(path));
		}

		public static Dictionary<string, ReplyScript> ParseAll(string json)
		{
			Dictionary<string, ReplyScript> scripts = new Dictionary<string, ReplyScript>();
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				foreach (JsonProperty p in doc.RootElement.EnumerateObject()) { scripts[p.Name] = Parse(p.Value); }
			}
			return scripts;
		}

		/// <summary>One server's script: { "onConnect": [MESSAGE...], "replies": [{ "main", "sub", "send": [MESSAGE...] }...] }.</summary>
		public static ReplyScript Parse(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json)) { return Parse(doc.RootElement); }
		}

		static ReplyScript Parse(JsonElement e)
		{
			ReplyScript script = new ReplyScript();
			if (e.TryGetProperty("onConnect", out JsonElement on))
			{
				foreach (JsonElement m in on.EnumerateArray()) { script.OnConnect.Add(ToMessage(m)); }
			}
			if (e.TryGetProperty("replies", out JsonElement replies))
			{
				foreach (JsonElement r in replies.EnumerateArray())
				{
					(uint, uint) key = (Id(r.GetProperty("main")), Id(r.GetProperty("sub")));
					if (script.Replies.ContainsKey(key)) { throw new FormatException("reply script: two replies for " + r.GetRawText()); }
					script.Replies[key] = r.TryGetProperty("send", out JsonElement send) ? send.EnumerateArray().Select(ToMessage).ToList() : new List<Message>();
				}
			}
			return script;
		}

		/// <summary>MESSAGE: { "main", "sub", and "struct" with "fields" (one) or "list" (several), or "text" (UTF-8), or
		/// "parts": [{ "struct", "fields"|"list" } or { "text" }...] }.</summary>
		public static Message ToMessage(JsonElement m)
		{
			Message msg = new Message { Main = Id(m.GetProperty("main")), Sub = Id(m.GetProperty("sub")) };
			if (m.TryGetProperty("parts", out JsonElement parts))
			{
				msg.Data = parts.EnumerateArray().SelectMany(Part).ToArray();
			}
			else
			{
				msg.Data = Part(m);
			}
			return msg;
		}

		static byte[] Part(JsonElement p)
		{
			if (p.TryGetProperty("text", out JsonElement text)) { return Encoding.UTF8.GetBytes(text.GetString()); }
			if (!p.TryGetProperty("struct", out JsonElement name)) { return new byte[0]; }
			Type t = StructType(name.GetString());
			if (p.TryGetProperty("list", out JsonElement list))
			{
				return list.EnumerateArray().SelectMany(e => Converter.StructToBytes(Value(t, e, null))).ToArray();
			}
			object st = p.TryGetProperty("fields", out JsonElement fields) ? Value(t, fields, null) : Activator.CreateInstance(t);
			return Converter.StructToBytes(st);
		}

		/// <summary>A struct (or class) of the game's assembly by name, or a C# number type (int, uint...).</summary>
		public static Type StructType(string name)
		{
			if (s_primitives.TryGetValue(name, out Type t)) { return t; }
			t = s_game.GetType(name);
			if (t == null) { throw new FormatException("reply script: no type " + name + " in the game"); }
			return t;
		}

		/// <summary>An id: a number, an enum member name of the game ("SUB_G_ENTER_SCENE") or "Enum.Member".</summary>
		public static uint Id(JsonElement e)
		{
			return e.ValueKind == JsonValueKind.Number ? e.GetUInt32() : Id(e.GetString());
		}

		public static uint Id(string name)
		{
			return unchecked((uint)Number(name));
		}

		static long Number(string name)
		{
			if (long.TryParse(name, out long n)) { return n; }
			int dot = name.LastIndexOf('.');
			string member = dot < 0 ? name : name.Substring(dot + 1);
			string owner = dot < 0 ? null : name.Substring(0, dot);
			List<long> found = new List<long>();
			foreach (Type t in s_game.GetTypes())
			{
				if (owner != null && t.Name != owner && t.FullName != owner) { continue; }
				FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.Static);
				if (f == null || !(t.IsEnum || f.IsLiteral) || f.FieldType == typeof(string)) { continue; }
				found.Add(Convert.ToInt64(f.GetValue(null)));
			}
			if (found.Distinct().Count() != 1)
			{
				throw new FormatException("reply script: " + (found.Count == 0 ? "no" : "more than one value for the") + " name " + name + " in the game");
			}
			return found[0];
		}

		/// <summary>A value of type t from JSON: numbers (or names), strings for byte[] text (UTF-8, zero-padded),
		/// objects for structs (by field name), arrays for arrays (padded to the field's SizeConst).</summary>
		static object Value(Type t, JsonElement e, FieldInfo field)
		{
			int size = field?.GetCustomAttribute<MarshalAsAttribute>()?.SizeConst ?? 0;
			if (t.IsArray)
			{
				Type el = t.GetElementType();
				if (el == typeof(byte) && e.ValueKind == JsonValueKind.String)
				{
					byte[] text = Encoding.UTF8.GetBytes(e.GetString());
					byte[] bytes = new byte[size > 0 ? size : text.Length];
					Array.Copy(text, bytes, Math.Min(text.Length, bytes.Length));
					return bytes;
				}
				JsonElement[] items = e.EnumerateArray().ToArray();
				Array a = Array.CreateInstance(el, Math.Max(size, items.Length));
				for (int i = 0; i < a.Length; i++)
				{
					a.SetValue(i < items.Length ? Value(el, items[i], null) : Activator.CreateInstance(el), i);
				}
				return a;
			}
			if (t == typeof(string)) { return e.GetString(); }
			if (t == typeof(bool)) { return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetInt32() != 0); }
			if (t.IsEnum)
			{
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
			}
			if (t.IsPrimitive)
			{
				object n = e.ValueKind == JsonValueKind.String ? Number(e.GetString()) : (t == typeof(float) || t == typeof(double) ? e.GetDouble() : e.GetDecimal());
				return Convert.ChangeType(n, t);
			}
			object st = Activator.CreateInstance(t);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = t.GetField(p.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (f == null) { throw new FormatException("reply script: no field " + p.Name + " in " + t.Name); }
				f.SetValue(st, Value(f.FieldType, p.Value, f));
			}
			return st;
		}
	}
}

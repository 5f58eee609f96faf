// Stand-in for MsgPack.Serialization (MessagePack for Unity): the MessagePack wire format for ObjectPacker.
// Objects are maps of their public instance fields by name; lists and arrays are arrays; dictionaries are maps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace MsgPack.Serialization
{
	public static class MessagePackObjectSerializer
	{
		public static byte[] Pack(object o)
		{
			using (var stream = new MemoryStream())
			{
				Write(stream, o);
				return stream.ToArray();
			}
		}

		public static object Unpack(Type type, byte[] buf)
		{
			int pos = 0;
			object raw = Read(buf, ref pos);
			return Convert(raw, type);
		}

		private static FieldInfo[] FieldsOf(Type type)
		{
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance);
		}

		// ---- writing ----

		private static void Write(Stream s, object o)
		{
			switch (o)
			{
				case null: s.WriteByte(0xc0); return;
				case bool b: s.WriteByte(b ? (byte)0xc3 : (byte)0xc2); return;
				case string str: WriteString(s, str); return;
				case byte[] bin: WriteBin(s, bin); return;
				case float f: s.WriteByte(0xca); WriteBig(s, BitConverter.GetBytes(f)); return;
				case double d: s.WriteByte(0xcb); WriteBig(s, BitConverter.GetBytes(d)); return;
				case ulong ul: WriteUInt(s, ul); return;
				case char c: WriteInt(s, c); return;
				case Enum e: WriteInt(s, System.Convert.ToInt64(e)); return;
				case sbyte or byte or short or ushort or int or uint or long: WriteInt(s, System.Convert.ToInt64(o)); return;
				case IDictionary dict:
					WriteHeader(s, dict.Count, 0x80, 0xde, 0xdf);
					foreach (DictionaryEntry entry in dict)
					{
						Write(s, entry.Key);
						Write(s, entry.Value);
					}
					return;
				case IEnumerable list:
					var items = new List<object>();
					foreach (var item in list) items.Add(item);
					WriteHeader(s, items.Count, 0x90, 0xdc, 0xdd);
					foreach (var item in items) Write(s, item);
					return;
			}

			var fields = FieldsOf(o.GetType());
			WriteHeader(s, fields.Length, 0x80, 0xde, 0xdf);
			foreach (var field in fields)
			{
				WriteString(s, field.Name);
				Write(s, field.GetValue(o));
			}
		}

		private static void WriteBig(Stream s, byte[] bytes)
		{
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			s.Write(bytes, 0, bytes.Length);
		}

		private static void WriteInt(Stream s, long v)
		{
			if (v >= 0) { WriteUInt(s, (ulong)v); return; }
			if (v >= -32) { s.WriteByte((byte)(sbyte)v); return; }
			if (v >= sbyte.MinValue) { s.WriteByte(0xd0); s.WriteByte((byte)(sbyte)v); return; }
			if (v >= short.MinValue) { s.WriteByte(0xd1); WriteBig(s, BitConverter.GetBytes((short)v)); return; }
			if (v >= int.MinValue) { s.WriteByte(0xd2); WriteBig(s, BitConverter.GetBytes((int)v)); return; }
			s.WriteByte(0xd3); WriteBig(s, BitConverter.GetBytes(v));
		}

		private static void WriteUInt(Stream s, ulong v)
		{
			if (v <= 0x7f) { s.WriteByte((byte)v); return; }
			if (v <= byte.MaxValue) { s.WriteByte(0xcc); s.WriteByte((byte)v); return; }
			if (v <= ushort.MaxValue) { s.WriteByte(0xcd); WriteBig(s, BitConverter.GetBytes((ushort)v)); return; }
			if (v <= uint.MaxValue) { s.WriteByte(0xce); WriteBig(s, BitConverter.GetBytes((uint)v)); return; }
			s.WriteByte(0xcf); WriteBig(s, BitConverter.GetBytes(v));
		}

		private static void WriteHeader(Stream s, int count, byte fix, byte code16, byte code32)
		{
			if (count <= 15) { s.WriteByte((byte)(fix | count)); return; }
			if (count <= ushort.MaxValue) { s.WriteByte(code16); WriteBig(s, BitConverter.GetBytes((ushort)count)); return; }
			s.WriteByte(code32); WriteBig(s, BitConverter.GetBytes((uint)count));
		}

		private static void WriteString(Stream s, string str)
		{
			var bytes = Encoding.UTF8.GetBytes(str);
			if (bytes.Length <= 31) s.WriteByte((byte)(0xa0 | bytes.Length));
			else if (bytes.Length <= byte.MaxValue) { s.WriteByte(0xd9); s.WriteByte((byte)bytes.Length); }
			else if (bytes.Length <= ushort.MaxValue) { s.WriteByte(0xda); WriteBig(s, BitConverter.GetBytes((ushort)bytes.Length)); }
			else { s.WriteByte(0xdb); WriteBig(s, BitConverter.GetBytes((uint)bytes.Length)); }
			s.Write(bytes, 0, bytes.Length);
		}

		private static void WriteBin(Stream s, byte[] bin)
		{
			if (bin.Length <= byte.MaxValue) { s.WriteByte(0xc4); s.WriteByte((byte)bin.Length); }
			else if (bin.Length <= ushort.MaxValue) { s.WriteByte(0xc5); WriteBig(s, BitConverter.GetBytes((ushort)bin.Length)); }
			else { s.WriteByte(0xc6); WriteBig(s, BitConverter.GetBytes((uint)bin.Length)); }
			s.Write(bin, 0, bin.Length);
		}

		// ---- reading: into null, bool, long, ulong, float, double, string, byte[], List<object>, List<KeyValuePair<object, object>> ----

		private static byte[] Take(byte[] buf, ref int pos, int n)
		{
			var bytes = new byte[n];
			Array.Copy(buf, pos, bytes, 0, n);
			pos += n;
			if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
			return bytes;
		}

		private static object Read(byte[] buf, ref int pos)
		{
			byte code = buf[pos++];
			if (code <= 0x7f) return (long)code;
			if (code >= 0xe0) return (long)(sbyte)code;
			if ((code & 0xf0) == 0x80) return ReadMap(buf, ref pos, code & 0x0f);
			if ((code & 0xf0) == 0x90) return ReadArray(buf, ref pos, code & 0x0f);
			if ((code & 0xe0) == 0xa0) return ReadString(buf, ref pos, code & 0x1f);
			switch (code)
			{
				case 0xc0: return null;
				case 0xc2: return false;
				case 0xc3: return true;
				case 0xc4: return ReadBin(buf, ref pos, buf[pos++]);
				case 0xc5: return ReadBin(buf, ref pos, BitConverter.ToUInt16(Take(buf, ref pos, 2), 0));
				case 0xc6: return ReadBin(buf, ref pos, (int)BitConverter.ToUInt32(Take(buf, ref pos, 4), 0));
				case 0xca: return BitConverter.ToSingle(Take(buf, ref pos, 4), 0);
				case 0xcb: return BitConverter.ToDouble(Take(buf, ref pos, 8), 0);
				case 0xcc: return (long)buf[pos++];
				case 0xcd: return (long)BitConverter.ToUInt16(Take(buf, ref pos, 2), 0);
				case 0xce: return (long)BitConverter.ToUInt32(Take(buf, ref pos, 4), 0);
				case 0xcf: return BitConverter.ToUInt64(Take(buf, ref pos, 8), 0);
				case 0xd0: return (long)(sbyte)buf[pos++];
				case 0xd1: return (long)BitConverter.ToInt16(Take(buf, ref pos, 2), 0);
				case 0xd2: return (long)BitConverter.ToInt32(Take(buf, ref pos, 4), 0);
				case 0xd3: return BitConverter.ToInt64(Take(buf, ref pos, 8), 0);
				case 0xd9: return ReadString(buf, ref pos, buf[pos++]);
				case 0xda: return ReadString(buf, ref pos, BitConverter.ToUInt16(Take(buf, ref pos, 2), 0));
				case 0xdb: return ReadString(buf, ref pos, (int)BitConverter.ToUInt32(Take(buf, ref pos, 4), 0));
				case 0xdc: return ReadArray(buf, ref pos, BitConverter.ToUInt16(Take(buf, ref pos, 2), 0));
				case 0xdd: return ReadArray(buf, ref pos, (int)BitConverter.ToUInt32(Take(buf, ref pos, 4), 0));
				case 0xde: return ReadMap(buf, ref pos, BitConverter.ToUInt16(Take(buf, ref pos, 2), 0));
				case 0xdf: return ReadMap(buf, ref pos, (int)BitConverter.ToUInt32(Take(buf, ref pos, 4), 0));
			}
			throw new InvalidDataException("MessagePack type code not read here: 0x" + code.ToString("x2"));
		}

		private static string ReadString(byte[] buf, ref int pos, int n)
		{
			var str = Encoding.UTF8.GetString(buf, pos, n);
			pos += n;
			return str;
		}

		private static byte[] ReadBin(byte[] buf, ref int pos, int n)
		{
			var bin = new byte[n];
			Array.Copy(buf, pos, bin, 0, n);
			pos += n;
			return bin;
		}

		private static List<object> ReadArray(byte[] buf, ref int pos, int n)
		{
			var list = new List<object>(n);
			for (int i = 0; i < n; i++) list.Add(Read(buf, ref pos));
			return list;
		}

		private static List<KeyValuePair<object, object>> ReadMap(byte[] buf, ref int pos, int n)
		{
			var map = new List<KeyValuePair<object, object>>(n);
			for (int i = 0; i < n; i++)
			{
				var key = Read(buf, ref pos);
				map.Add(new KeyValuePair<object, object>(key, Read(buf, ref pos)));
			}
			return map;
		}

		// ---- converting what was read into the asked type ----

		private static object Convert(object raw, Type type)
		{
			if (raw == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(object)) return raw;
			var nullable = Nullable.GetUnderlyingType(type);
			if (nullable != null) type = nullable;
			if (type.IsEnum) return Enum.ToObject(type, System.Convert.ToInt64(raw));
			if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return System.Convert.ChangeType(raw, type);
			if (type == typeof(byte[])) return raw as byte[] ?? Encoding.UTF8.GetBytes((string)raw);

			if (raw is List<object> array)
			{
				if (type.IsArray)
				{
					var element = type.GetElementType();
					var result = Array.CreateInstance(element, array.Count);
					for (int i = 0; i < array.Count; i++) result.SetValue(Convert(array[i], element), i);
					return result;
				}
				var listType = type.IsInterface ? typeof(List<>).MakeGenericType(type.GetGenericArguments()) : type;
				var itemType = listType.IsGenericType ? listType.GetGenericArguments()[0] : typeof(object);
				var list = (IList)Activator.CreateInstance(listType);
				foreach (var item in array) list.Add(Convert(item, itemType));
				return list;
			}

			var map = (List<KeyValuePair<object, object>>)raw;
			if (typeof(IDictionary).IsAssignableFrom(type) || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)))
			{
				var dictType = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(type.GetGenericArguments()) : type;
				var args = dictType.IsGenericType ? dictType.GetGenericArguments() : new[] { typeof(object), typeof(object) };
				var dict = (IDictionary)Activator.CreateInstance(dictType);
				foreach (var entry in map) dict[Convert(entry.Key, args[0])] = Convert(entry.Value, args[1]);
				return dict;
			}

			object obj = Activator.CreateInstance(type, true);
			foreach (var entry in map)
			{
				var field = type.GetField(entry.Key as string ?? "", BindingFlags.Public | BindingFlags.Instance);
				if (field != null) field.SetValue(obj, Convert(entry.Value, field.FieldType));
			}
			return obj;
		}
	}
}

// Stand-in for MsgPack's ObjectPacker (MessagePack for Unity) and its MsgPack.Serialization namespace: packing is handed on
// to the MessagePack package; objects are maps of their public instance fields by name.
using System;
using System.Reflection;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;
using MsgPack.Serialization;

namespace MsgPack
{
	public class ObjectPacker
	{
		private static readonly MessagePackSerializerOptions options = MessagePackSerializerOptions.Standard.WithResolver(FieldMapResolver.Instance);

		public byte[] Pack(object o)
		{
			return MessagePackSerializer.Serialize(o.GetType(), o, options);
		}

		public T Unpack<T>(byte[] buf)
		{
			return MessagePackSerializer.Deserialize<T>(buf, options);
		}
	}
}

namespace MsgPack.Serialization
{
	// The package's own formatters, and for an object with none (no attributes) a map of its public fields.
	public class FieldMapResolver : IFormatterResolver
	{
		public static readonly FieldMapResolver Instance = new FieldMapResolver();

		public IMessagePackFormatter<T> GetFormatter<T>() => Cache<T>.Formatter;

		private static class Cache<T>
		{
			public static readonly IMessagePackFormatter<T> Formatter = StandardResolver.Instance.GetFormatter<T>() ?? new FieldMapFormatter<T>();
		}
	}

	public class FieldMapFormatter<T> : IMessagePackFormatter<T>
	{
		private static readonly FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance);

		public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
		{
			if (value == null) { writer.WriteNil(); return; }
			writer.WriteMapHeader(fields.Length);
			foreach (var field in fields)
			{
				writer.Write(field.Name);
				MessagePackSerializer.Serialize(field.FieldType, ref writer, field.GetValue(value), options);
			}
		}

		public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
		{
			if (reader.TryReadNil()) return default;
			object obj = Activator.CreateInstance(typeof(T), true);
			for (int count = reader.ReadMapHeader(); count > 0; count--)
			{
				var field = typeof(T).GetField(reader.ReadString(), BindingFlags.Public | BindingFlags.Instance);
				if (field == null) reader.Skip();
				else field.SetValue(obj, MessagePackSerializer.Deserialize(field.FieldType, ref reader, options));
			}
			return (T)obj;
		}
	}
}

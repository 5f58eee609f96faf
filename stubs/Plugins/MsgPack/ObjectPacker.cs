// Stand-in for MsgPack's ObjectPacker (MessagePack for Unity): packs objects into the MessagePack wire format and back.
using System;
using MsgPack.Serialization;

namespace MsgPack
{
	public class ObjectPacker
	{
		public byte[] Pack(object o)
		{
			return MessagePackObjectSerializer.Pack(o);
		}

		public T Unpack<T>(byte[] buf)
		{
			return (T)MessagePackObjectSerializer.Unpack(typeof(T), buf);
		}
	}
}

/*
 * Getting Data packs this object into bytes; setting Data unpacks a T and passes it to Update.
 */
using MsgPack;
using UnityEngine;

public class PackerObject<T>
{
	private static ObjectPacker packer = new MsgPack.ObjectPacker();

	public PackerObject()
	{
	}

	public byte[] Data
	{
		get
		{
            return packer.Pack(this);
		}
		set
		{
            Update(packer.Unpack<T>(value));
		}
	}

	public virtual void Update(T data)
	{
	}
}

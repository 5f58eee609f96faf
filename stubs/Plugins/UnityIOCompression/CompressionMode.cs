// Stand-in for Unity.IO.Compression's CompressionMode (the gzip plug-in): whether a GZipStream packs or unpacks.
namespace Unity.IO.Compression
{
	public enum CompressionMode
	{
		Decompress = 0,
		Compress = 1,
	}
}

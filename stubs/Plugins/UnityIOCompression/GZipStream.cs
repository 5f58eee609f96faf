// Stand-in for Unity.IO.Compression's GZipStream (the gzip plug-in): real gzip, handed on to System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
	/// <summary>
	/// Hands gzip work to System.IO.Compression.GZipStream after mapping this namespace's
	/// CompressionMode to the system one; reads, writes, flushing and disposal pass through, while
	/// length, position and seeking throw NotSupportedException.
	/// </summary>
	public class GZipStream : Stream
	{
		private readonly System.IO.Compression.GZipStream inner;

		public GZipStream(Stream stream, CompressionMode mode) : this(stream, mode, false)
		{
		}

		public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen)
		{
			var systemMode = mode == CompressionMode.Compress
				? System.IO.Compression.CompressionMode.Compress
				: System.IO.Compression.CompressionMode.Decompress;
			inner = new System.IO.Compression.GZipStream(stream, systemMode, leaveOpen);
		}

		public override bool CanRead => inner.CanRead;
		public override bool CanSeek => false;
		public override bool CanWrite => inner.CanWrite;
		public override long Length => throw new System.NotSupportedException();
		public override long Position
		{
			get => throw new System.NotSupportedException();
			set => throw new System.NotSupportedException();
		}

		public override int Read(byte[] buffer, int offset, int count) => inner.Read(buffer, offset, count);
		public override void Write(byte[] buffer, int offset, int count) => inner.Write(buffer, offset, count);
		public override void Flush() => inner.Flush();
		public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
		public override void SetLength(long value) => throw new System.NotSupportedException();

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				inner.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

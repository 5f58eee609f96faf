/*
 * Encrypts and decrypts bytes with BouncyCastle's Rijndael engine in CBC mode with PKCS7 padding,
 * and makes random IVs sized to the block. Encrypt and Decrypt share one Process path that differs
 * only in direction, so both sides must use the same key string, IV and bits.
 */
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace VELBEVEX
{
	/// <summary>
	/// 共通鍵暗号（Rijndael, CBC, PKCS7）.
	/// bitsはブロック長（IVの長さ）で、鍵の長さは鍵文字列のUTF-8バイト数で決まる.
	/// </summary>
	public static class Encrypter
	{
		/// <summary>
		/// ブロック長分のランダムなIVを生成する.
		/// </summary>
		public static byte[] GetIV(int bits)
		{
			// bits 128 gives a 16-byte IV and bits 256 a 32-byte one; the IV must match the block
			// size set by the same bits.
			var iv = new byte[bits / 8];
			RandomNumberGenerator.Fill(iv);
			return iv;
		}

		public static byte[] Encrypt(byte[] data, string key, byte[] iv, int bits)
		{
			return Process(true, data, key, iv, bits);
		}

		public static byte[] Decrypt(byte[] data, string key, byte[] iv, int bits)
		{
			return Process(false, data, key, iv, bits);
		}

		static byte[] Process(bool forEncryption, byte[] data, string key, byte[] iv, int bits)
		{
			var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(bits)), new Pkcs7Padding());
			// The key is the raw UTF-8 bytes, so its length must be a valid Rijndael key size: 32
			// ASCII characters give a 256-bit key, while each non-ASCII character adds two to four
			// bytes.
			cipher.Init(forEncryption, new ParametersWithIV(new KeyParameter(Encoding.UTF8.GetBytes(key)), iv));
			// When decrypting, bad padding or a wrong key makes DoFinal throw instead of returning
			// bytes.
			return cipher.DoFinal(data);
		}
	}
}

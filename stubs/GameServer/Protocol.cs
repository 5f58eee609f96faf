// Stand-in for the game server's side of the client's protocol (src/VELBEVEX/Network): the body is
// gzip(base64(iv32 + Rijndael-256-CBC-PKCS7(json))), keyed by the first 32 characters of the shared
// key, with an HMAC-SHA256 hex of the body under the whole shared key.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace GameServer
{
    public static class Protocol
    {
        const int BlockBits = 256;
        const int IvBytes = BlockBits / 8;

        public static string Hash(byte[] body, string sharedKey)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(sharedKey)))
            {
                return Convert.ToHexString(hmac.ComputeHash(body)).ToLowerInvariant();
            }
        }

        public static byte[] Encode(string json, string sharedKey)
        {
            var iv = RandomNumberGenerator.GetBytes(IvBytes);
            var encrypted = Rijndael(true, Encoding.UTF8.GetBytes(json), sharedKey, iv);
            var text = Convert.ToBase64String(iv.Concat(encrypted).ToArray());
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress, true))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return output.ToArray();
            }
        }

        public static string Decode(byte[] body, string sharedKey)
        {
            string text;
            using (var gzip = new GZipStream(new MemoryStream(body), CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            var ivAndData = Convert.FromBase64String(text);
            var iv = ivAndData.Take(IvBytes).ToArray();
            var data = ivAndData.Skip(IvBytes).ToArray();
            return Encoding.UTF8.GetString(Rijndael(false, data, sharedKey, iv));
        }

        static byte[] Rijndael(bool forEncryption, byte[] data, string sharedKey, byte[] iv)
        {
            var cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(BlockBits)), new Pkcs7Padding());
            var key = Encoding.UTF8.GetBytes(sharedKey.Substring(0, 32));
            cipher.Init(forEncryption, new ParametersWithIV(new KeyParameter(key), iv));
            return cipher.DoFinal(data);
        }
    }
}

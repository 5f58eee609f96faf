/*
 * Builds one encrypted POST for a command. The request JSON is UTF-8 encoded, encrypted with the
 * shared key and a fresh IV, base64-encoded and gzip-compressed. Headers are then set and an
 * HMAC-SHA256 of the final body is added. A failure in any step is stored in Exception instead of
 * thrown, and the manager checks it before sending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Unity.IO.Compression;


namespace VELBEVEX.Network
{
	public class NetworkRequest
	{
		public byte[] Body
		{
			get
			{
				return requestBody;
			}
		}

		public Dictionary<string, string> Headers { get; private set; }

		byte[] requestBody;

		CommandBase currentCommand;

		NetworkException exception;
		public NetworkException Exception
		{
			get
			{
				return exception;
			}
		}

		public string Url
		{
			get
			{
				// Both parts are lower-cased and a slash is appended; for example, base "Base/"
				// with ApiName "Login" gives "base/login/".
				return string.Format("{0}{1}/", NetworkManager.BaseApiUrl.ToLower(), currentCommand.ApiName).ToLower();
			}
		}

		public NetworkRequest(CommandBase command, NetworkActivity activity)
		{
			currentCommand = command;
			SetDatas(command.RequestJson, activity.SharedKey);

			// After a failure the session id and logging are skipped, and Headers may still be
			// null.
			if (exception != null) return;

			if (!string.IsNullOrEmpty(activity.SessionId))
			{
				SetSessionId(activity.SessionId);
			}

			//デバッグ用
			ShowLog();
		}

		void SetDatas(string json, string sharedKey)
		{
			NetworkLog.Format("Request: {0}", json);

			try
			{
				//データエンコード
				var datas = Encoding.UTF8.GetBytes(json);

				// JSONを暗号化する
				datas = Encrypt(datas, sharedKey);

				// 暗号化したJSONを圧縮する
				datas = Compressed(datas);

				//リクエストボディにセット
				requestBody = datas;

				//ヘッダー設定
				SetFixedHeader();
				SetHash(sharedKey);
			}
			catch (NetworkException ex)
			{
				exception = ex;
			}
		}

		/// <summary>
		/// Only the first 32 characters of the shared key are used, and a shorter key throws and is
		/// reported as FailedEncrypt; the IV is placed before the ciphertext so the receiver can
		/// split it off.
		/// </summary>
		byte[] Encrypt(byte[] before, string sharedKey)
		{
			// IV を生成する
			byte[] iv = Encrypter.GetIV(256);

			byte[] after;

			try
			{
				//暗号化
				after = Encrypter.Encrypt(before, sharedKey.Substring(0, 32), iv, 256);
			}
			catch
			{
				throw new NetworkException(ClientErrorType.FailedEncrypt);
			}

			//IV と暗号化データを結合する
			byte[] ivAndEncryptedBuffer = iv.Concat(after).ToArray();

			//文字列に変換
			string str = Convert.ToBase64String(ivAndEncryptedBuffer);
			return Encoding.UTF8.GetBytes(str);
		}

		byte[] Compressed(byte[] buffer)
		{
			byte[] compressed;

			try
			{
				using (var outStream = new MemoryStream())
				{
					// leaveOpen is true so that disposing the gzip stream flushes it without
					// closing outStream, which is then rewound and copied out whole.
					using (var gzipStream = new GZipStream(outStream, CompressionMode.Compress, true))
					{
						gzipStream.Write(buffer, 0, buffer.Length);
					}

					outStream.Position = 0;
					compressed = new byte[outStream.Length];
					outStream.Read(compressed, 0, compressed.Length);
				}
			}
			catch
			{
				throw new NetworkException(ClientErrorType.FailedCompress);
			}

			return compressed;
		}

		void SetFixedHeader()
		{
			Headers = new Dictionary<string, string>()
			{
				{ "Accept-Encoding", "gzip" },
				{ "Content-Type", "application/json" },
				{ "Content-Length", requestBody.Length.ToString() }
			};
		}

		/// <summary>
		/// The HMAC uses the whole shared key over the compressed body and is hex-encoded as two
		/// lowercase digits per byte; for example, byte 10 becomes "0a".
		/// </summary>
		void SetHash(string sharedKey)
		{
			var key = Encoding.UTF8.GetBytes(sharedKey);

			byte[] hash;

			try
			{
				var hmac = new HMACSHA256(key);
				hash = hmac.ComputeHash(requestBody);
				hmac.Clear();
			}
			catch
			{
				throw new NetworkException(ClientErrorType.CreateHash);
			}

			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
			}
			Headers.Add("hash", sb.ToString());
		}

		void SetSessionId(string sid)
		{
			Headers.Add("sid", sid);
		}

		void ShowLog()
		{
			//デバッグ用
			NetworkLog.AddLine();
			NetworkLog.Add("Request");
			NetworkLog.AddLine();
			NetworkLog.Format("URL: {0}", this.Url);
			foreach (var header in Headers)
			{
				// The session id value is masked in the log.
				NetworkLog.Format("{0}: {1}", header.Key, (header.Key == "sid") ? "***" : header.Value);
			}
			NetworkLog.AddLine();
		}
	}
}

/*
 * Validates and unpacks a server reply into its command. The result header is checked first. Then
 * the body's HMAC-SHA256 is compared with the hash header, and the body is gunzipped,
 * base64-decoded, split into IV and ciphertext, and decrypted with the shared key. The resulting
 * JSON is handed to the command. Errors are returned as NetworkException values rather than
 * thrown, and callers read them through Exception.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;
using Unity.IO.Compression;

namespace VELBEVEX.Network
{
	public class NetworkResponse
	{
		/// <summary>
		/// Names of the response headers that carry the body hash and the numeric result code.
		/// </summary>
		const string HashKey = "LHFHASH";
		const string ResultKey = "LHF_RESULT";

		NetworkException exception;
		public NetworkException Exception
		{
			get
			{
				return exception;
			}
		}

		public NetworkResponse(WWW www, CommandBase command, NetworkActivity activity)
		{
			var headers = www.responseHeaders;
			ShowLog(headers);

			//リザルトステータスでエラーが起きたらそこで処理終了
			exception = CheckResultCode(www, headers);
			// A broken shared key makes the manager replace its activity with one built from the
			// initial key, and that new key is the one used to decode this body.
			if (exception != null)
			{
				//共有キーエラーが出たら再取得する内部処理が必要
				if (exception.ErrorLevel == ErrorLevel.BreakSharedKey)
				{
					//仮ログインして新しいキーを取得する
					activity = NetworkManager.RefreshActivity();
				}
			}

			//実際の処理を実行して共通エラー系に引っかかるのならエラーで記録
			exception = GetBody(www.bytes, command, activity.SharedKey, headers);
			// The server message from ResponseBase, when one was parsed, is attached to whichever
			// error remains.
			if (exception != null)
			{
				if (command.ResponseBase != null)
				{
					exception.SetMessage(command.ResponseBase.Message);
				}
			}
		}

		NetworkException GetBody(byte[] bytes, CommandBase command, string sharedKey, Dictionary<string, string> headers)
		{
			try
			{
				//ハッシュ値チェック
				CheckHash(bytes, sharedKey, headers);

				//byte配列解凍
				bytes = Decompressed(bytes);

				//暗号を解く
				bytes = Decrypt(bytes, sharedKey);

				//デコードして結果とする
				var json = Encoding.UTF8.GetString(bytes);
				command.SetResponseBody(json);
			}
			catch (NetworkException ex)
			{
				return ex;
			}

			// On success this returns the field, which at this point still holds the result of
			// CheckResultCode; a result-code or transport error therefore survives a clean decode,
			// while any decoding error takes its place.
			return exception;
		}

		void CheckHash(byte[] bytes, string sharedKey, Dictionary<string, string> headers)
		{
			// The hash is computed over the raw received bytes before decompression, and it must
			// match the header exactly, lowercase hex included; a missing header is an
			// InvalidResponseHeader error.
			if (!headers.ContainsKey(HashKey))
			{
				throw new NetworkException(ClientErrorType.InvalidResponseHeader);
			}

			var key = Encoding.UTF8.GetBytes(sharedKey);

			byte[] hash;

			try
			{
				var hmac = new HMACSHA256(key);
				hash = hmac.ComputeHash(bytes);
				hmac.Clear();
			}
			catch
			{
				throw new NetworkException(ClientErrorType.InvalidResponseHash);
			}

			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(Convert.ToString(b, 16).PadLeft(2, '0'));
			}

			if (headers[HashKey] != sb.ToString())
			{
				throw new NetworkException(ClientErrorType.InvalidResponseHash);
			}
		}

		NetworkException CheckResultCode(WWW www, Dictionary<string, string> headers)
		{
			if (!headers.ContainsKey(ResultKey))
			{
				return new NetworkException(ClientErrorType.InvalidResponseHeader);
			}

			var resultCode = 0;
			// Checks run in order: a missing or non-integer result header, then a non-zero code
			// carried into the exception, then a transport error from WWW; null is returned only
			// when all pass.
			if (!int.TryParse(headers[ResultKey], out resultCode))
			{
				return new NetworkException(ClientErrorType.InvalidResponseHeader);
			}

			if (resultCode != 0)
			{
				return new NetworkException(resultCode);
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				NetworkLog.Error(www.error);
				return new NetworkException(ClientErrorType.WWW);
			}

			return null;
		}

		byte[] Decompressed(byte[] buffer)
		{
			byte[] body = null;
			// The stream is read in 1024-byte chunks until Read returns 0, because the
			// decompressed length is not known beforehand.
			byte[] temp = new byte[1024];

			try
			{
				int size;
				using (var stream = new MemoryStream(buffer))
				{
					using (var gz = new GZipStream(stream, CompressionMode.Decompress))
					{
						using (var response = new MemoryStream())
						{
							while ((size = gz.Read(temp, 0, temp.Length)) > 0)
							{
								response.Write(temp, 0, size);
							}
							body = response.ToArray();
						}
					}
				}
			}
			catch
			{
				throw new NetworkException(ClientErrorType.FailedDecompress);
			}

			return body;
		}

		byte[] Decrypt(byte[] before, string sharedKey)
		{
			// バイト配列を文字列に変換する
			string str = Encoding.UTF8.GetString(before);

			// BASE64 でデコードする
			byte[] ivAndEncryptedBuffer = Convert.FromBase64String(str);

			// 一番先頭から指定した長さの配列にコピーする
			byte[] iv = new byte[32];
			// The first 32 bytes of the decoded buffer are the IV and the rest is ciphertext; as
			// in the request, only the first 32 characters of the key are used.
			Array.Copy(ivAndEncryptedBuffer, iv, 32);

			// 指定された長さの配列から、復号化するデータの配列にコピーする
			byte[] encryptedBuffer = new byte[ivAndEncryptedBuffer.Length - 32];
			Array.Copy(ivAndEncryptedBuffer, 32, encryptedBuffer, 0, encryptedBuffer.Length);

			try
			{
				//復号化
				return Encrypter.Decrypt(encryptedBuffer, sharedKey.Substring(0, 32), iv, 256);
			}
			catch
			{
				throw new NetworkException(ClientErrorType.FailedDecrypt);
			}
		}

		void ShowLog(Dictionary<string, string> headers)
		{
			//デバッグ用
			NetworkLog.AddLine();
			NetworkLog.Add("Response");
			NetworkLog.AddLine();
			foreach (var header in headers)
			{
				NetworkLog.Format("{0}: {1}", header.Key, header.Value);
			}
			NetworkLog.AddLine();
		}
	}
}

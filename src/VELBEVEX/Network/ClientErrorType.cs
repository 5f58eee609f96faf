/*
 * Names the failures a network call can report, from sending (timeout, encryption, compression,
 * hashing) through checking and unpacking the response.
 */
namespace VELBEVEX.Network
{
	/// <summary>
	/// クライアントで起きたエラーの種類.
	/// Client以外の名前はVELBEVEX.Text.NetworkErrorの文言と同名で対応する.
	/// </summary>
	public enum ClientErrorType
	{
		Client,	//サーバーから返ったエラー（クライアント側の通信エラーではない）
		Timeout,	//通信タイムアウト
		WWW,	//WWWの応答が不正
		FailedEncrypt,	//暗号化が失敗
		FailedCompress,	//圧縮が失敗
		CreateHash,	//ハッシュの生成が失敗
		InvalidResponseHeader,	//レスポンスのヘッダが不正
		InvalidResponseHash,	//レスポンスのハッシュが不正
		FailedDecompress,	//レスポンスの解凍が失敗
		FailedDecrypt,	//レスポンスの復号化が失敗
		Unknown,	//内容不明
	}
}

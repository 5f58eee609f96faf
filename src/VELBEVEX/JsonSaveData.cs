/*
 * Persists this object as JSON in PlayerPrefs, encrypted with a slice of the configured hash key
 * and stored under a key derived from T's type name. Save writes a fresh IV followed by the
 * ciphertext, Base64 encoded. Load reverses those steps to rebuild a T. If decoding or decryption
 * throws, Load deletes the stored entry and returns a new T.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace VELBEVEX
{
    public class JsonSaveData<T> where T : new()
    {

        /// <summary>
        /// Byte length of the IV prefix and of the key slice; times 8 it gives the 128 passed to
        /// Encrypter as the size.
        /// </summary>
        private const int BlockByteSize = 16;

        public static bool IsExist
        {
            get
            {
                return PlayerPrefs.HasKey(SaveDataKey);
            }
        }

        protected static string SaveDataKey
        {
            get
            {
                // The key is the Base64 of T's full type name, so renaming T or moving it to
                // another namespace leaves earlier saves unreachable.
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(typeof(T).ToString()));
            }
        }

        public static T Load()
        {
            T saveData;

            var saveString = PlayerPrefs.GetString(SaveDataKey, null);

            if (!string.IsNullOrEmpty(saveString))
            {
                /// 例外が発生したらdeleteしてから、インスタンスを生成して返す。
                try
                {
                    var fromByte = Convert.FromBase64String(saveString);

                    var iv = new byte[BlockByteSize];
                    // Everything after the first 16 bytes is ciphertext; stored data shorter than
                    // 16 bytes gives a negative length, which throws and lands in the catch.
                    var data = new byte[fromByte.Length - BlockByteSize];

                    Array.Copy(fromByte, iv, BlockByteSize);
                    Array.Copy(fromByte, BlockByteSize, data, 0, data.Length);

                    // Only the first 16 characters of the hash key are used, so the key must be at
                    // least that long or Substring throws.
                    var output = Encrypter.Decrypt(data, BasicConfig.Instance.EncryptHashKey.Substring(0, BlockByteSize), iv, BlockByteSize*8);
                    var json = Encoding.UTF8.GetString(output);

                    saveData = JsonUtility.FromJson<T>(json);
                }
                catch (Exception e)
                {
                    Debug.LogErrorFormat("Load Error: {0}: {1}", typeof(T), e);
                    PlayerPrefs.DeleteKey(SaveDataKey);
                    saveData = Activator.CreateInstance<T>();
                }
            }
            else
            {
                saveData = Activator.CreateInstance<T>();
            }

            return saveData;
        }

        public void Save()
        {
            try
            {
                var iv = Encrypter.GetIV(BlockByteSize*8);

                var inputByte = Encoding.UTF8.GetBytes(JsonUtility.ToJson(this));
                var output = Encrypter.Encrypt(inputByte, BasicConfig.Instance.EncryptHashKey.Substring(0, BlockByteSize), iv, BlockByteSize*8);

                // ivの後ろにencryptのデータを結合させて、Base64に変換した文字列を保存する

                byte[] concat = iv.Concat(output).ToArray();
                var ret = Convert.ToBase64String(concat);
                PlayerPrefs.SetString(SaveDataKey, ret);
            }
            catch (Exception e)
            {
                // Errors are only logged, so the previously stored value stays in place.
                Debug.LogErrorFormat("Save Error: {0}: {1}", typeof(T), e);
            }

            // Runs even after a failed encryption, flushing whatever PlayerPrefs already holds.
            PlayerPrefs.Save();
        }

        public void Delete()
        {
            PlayerPrefs.DeleteKey(SaveDataKey);
            PlayerPrefs.Save();
        }
    }
}

/*
 * Loads textures and sprites from URLs, some of them through a disk cache in the persistent data
 * folder that is checked against a hash stored in PlayerPrefs under the file name. The cached
 * variants read the file when the stored hash matches and the file exists, and otherwise download
 * it, write the bytes and record the new hash. PreLoadTexture only fills the cache. Each download
 * adds its URL to a shared list while it is in flight, and IsLoading reports whether that list is
 * non-empty.
 */
using System.Collections.Generic;
using System.IO;
using UniRx;
using UnityEngine;

namespace VELBEVEX
{
    public class TextureLoader : SingletonClass<TextureLoader>
    {
        /// <summary>
        /// Holds the URLs of downloads in flight. The same URL may appear twice, and each finished
        /// download removes one occurrence.
        /// </summary>
        static List<string> loadingList = new List<string>();

        public static bool IsLoading
        {
            get { return loadingList.Count > 0; }
        }

        /// <summary>
        /// テクスチャのロード、キャッシュ
        /// </summary>
        public static void LoadTextureOnCache(string filePath, string fileName, string hash, System.Action<Texture2D> completeEvent = null, System.Action<string> errorEvent = null)
        {
            var localPath = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
            var oldHash = PlayerPrefs.GetString(fileName, string.Empty);
            // A changed hash, or no stored hash, forces a download even when the file is already
            // on disk.
            var isForceUpdate = string.IsNullOrEmpty(oldHash) || oldHash != hash;
            if (!isForceUpdate && File.Exists(localPath))
            {
                try
                {
                    using (var fs = new FileStream(localPath, FileMode.Open, FileAccess.Read))
                    using (var br = new BinaryReader(fs))
                    {
                        byte[] pngBuffer = br.ReadBytes((int)br.BaseStream.Length);
                        var w = 0;
                        var h = 0;
                        // A PNG stores its width and height as big-endian 4-byte integers at
                        // offsets 16 and 20, so bytes 00 00 01 00 give w = 256. A file shorter
                        // than 24 bytes throws here and the exception message goes to errorEvent.
                        var tempIndex = 16;
                        for (int i = 0; i < 4; i++) w = w * 256 + pngBuffer[tempIndex++];
                        for (int i = 0; i < 4; i++) h = h * 256 + pngBuffer[tempIndex++];
                        var texture2D = new Texture2D(w, h);
                        // LoadImage decodes the bytes and resizes the texture to the image, so w
                        // and h only set the starting size.
                        texture2D.LoadImage(pngBuffer);
                        if (completeEvent != null)
                            completeEvent(texture2D);
                        LHDebug.LogFormat("Read: {0}", localPath);
                    }
                }
                catch (System.Exception e)
                {
                    if (errorEvent != null)
                        errorEvent(e.Message);
                }
            }
            else 
            {
                loadingList.Add(filePath);
                // On a WWWErrorException, CatchIgnore reports the URL rather than the message and
                // ends the stream without a value, so the Subscribe handler isn't reached.
                ObservableWWW.GetWWW(filePath)
                    .CatchIgnore((WWWErrorException ex) =>
                {
                    loadingList.Remove(filePath);
                    if (errorEvent != null)
                        errorEvent(filePath);
                })
                    .Subscribe(www => 
                {
                    loadingList.Remove(filePath);
                    // The URL leaves loadingList before the result is handled, so IsLoading can
                    // already be false while the callbacks run.
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // 取得したデータの書き込み
                        try
                        {
                            var directoryName = System.IO.Path.GetDirectoryName(localPath);
                            Directory.CreateDirectory(directoryName);
                            if (isForceUpdate && File.Exists(localPath))
                            {
                                File.Delete(localPath);
                            }
                            using (var fs = File.Create(localPath))
                            using (var binaryWriter = new BinaryWriter(fs))
                            {
                                binaryWriter.Write(www.bytes);
                                // The hash is stored only after the bytes are written. If the
                                // write throws, the old hash stays and the next call downloads
                                // again.
                                PlayerPrefs.SetString(fileName, hash);
                                PlayerPrefs.Save();
                            }
                            if (completeEvent != null)
                                completeEvent(www.texture);

                            LHDebug.LogFormat("Write: {0}", localPath);
                        }
                        catch (System.Exception e)
                        {
                            if (errorEvent != null)
                                errorEvent(e.Message);
                        }
                    }
                    else
                    {
                        if (errorEvent != null)
                            errorEvent(www.error);
                    }
                });
            }
        }

        public static void LoadSpriteOnCache(string filePath, string fileName, string hash, System.Action<Sprite> completeEvent = null, System.Action<string> errorEvent = null)
        {
           // Wraps the cached texture in a sprite that covers the whole texture, with its pivot at
           // the center.
           LoadTextureOnCache(filePath, fileName, hash, (tex) => 
           {
               if (completeEvent != null)
                   completeEvent(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
           }, errorEvent);
        }

        /// <summary>
        /// Downloads without touching the cache. Here the error callback gets the exception message
        /// instead of the URL.
        /// </summary>
        public static void LoadTexture(string filePath, System.Action<Texture2D> completeEvent = null, System.Action<string> errorEvent = null)
        {
            loadingList.Add(filePath);
            ObservableWWW.GetWWW(filePath)
                .CatchIgnore((WWWErrorException ex) =>
            {
                loadingList.Remove(filePath);
                if (errorEvent != null)
                    errorEvent(ex.Message);
            })
                .Subscribe(www =>
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    loadingList.Remove(filePath);
                    if (completeEvent != null)
                        completeEvent(www.texture);
                }
                else
                {
                    loadingList.Remove(filePath);
                    if (errorEvent != null)
                        errorEvent(www.error);
                }
            });
        }

        public static void LoadSprite(string filePath, System.Action<Sprite> completeEvent = null, System.Action<string> errorEvent = null)
        {
            LoadTexture(filePath, (tex) =>
            {
                if (completeEvent != null)
                    completeEvent(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
            }, errorEvent);
        }

        public static void PreLoadTexture(string filePath, string fileName, string hash, System.Action completeEvent = null, System.Action<string> errorEvent = null)
        {
            var localPath = string.Format("{0}/{1}", Application.persistentDataPath, fileName);
            var oldHash = PlayerPrefs.GetString(fileName, string.Empty);
            var isForceUpdate = string.IsNullOrEmpty(oldHash) || oldHash != hash;
            // When the cache is valid, nothing happens and neither callback is called.
            if (!isForceUpdate && File.Exists(localPath))
            {
            }
            else
            {
                loadingList.Add(filePath);
                ObservableWWW.GetWWW(filePath)
                    .CatchIgnore((WWWErrorException ex) =>
                {
                    loadingList.Remove(filePath);
                    // エラー処理
                    if (errorEvent != null)
                        errorEvent(filePath);
                })
                    .Subscribe(www => 
                {
                    loadingList.Remove(filePath);
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // 取得したデータの書き込み
                        try
                        {
                            var directoryName = System.IO.Path.GetDirectoryName(localPath);
                            Directory.CreateDirectory(directoryName);
                            if (isForceUpdate && File.Exists(localPath))
                            {
                                File.Delete(localPath);
                            }
                            using (var fs = File.Create(localPath))
                            using (var binaryWriter = new BinaryWriter(fs))
                            {
                                binaryWriter.Write(www.bytes);
                                PlayerPrefs.SetString(fileName, hash);
                                PlayerPrefs.Save();
                            }
                            // completeEvent only signals that the file and hash are stored; no
                            // texture is built.
                            if (completeEvent != null)
                                completeEvent();

                            LHDebug.LogFormat("Write: {0}", localPath);
                        }
                        catch (System.Exception e)
                        {
                            if (errorEvent != null)
                                errorEvent(e.Message);
                        }
                    }
                    else
                    {
                        if (errorEvent != null)
                            errorEvent(www.error);
                    }
                });
            }
        }
    }
}

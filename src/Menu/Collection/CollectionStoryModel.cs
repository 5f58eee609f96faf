/*
 * Holds one story entry for the collection screen: id, name, description and read flag. It is
 * built from a server StoryData record, from explicit values, or from a static counter that
 * produces placeholder entries. LoadThumbnail loads the thumbnail sprite on demand and stores it
 * on the instance. It invokes completeEvent both when a sprite arrives and when the load errors,
 * so callers can refresh their view either way.
 */
using System;
using UnityEngine;
using UnityEngine.Video;
using UniRx;
using static VELBEVEX.Network.CollectionStoryList;

namespace Marine.Menu.Collection
{
    public class CollectionStoryModel
    {
        /// <summary>
        /// The format slot zero-pads the id to three digits, e.g. Id 7 gives movie_thumbnail_007,
        /// while Id 1234 gives movie_thumbnail_1234.
        /// </summary>
        const string thumbnailPath = "Movies/Thumbnail/movie_thumbnail_{0:000}";

        /// <summary>
        /// Numbers instances from the shared static debugId: the first gets Id 1 and Name Story1,
        /// and only ids 1 through 4 are marked read.
        /// </summary>
        public CollectionStoryModel()
        {
            debugId ++;
            Id = debugId;
            Name = "Story" + debugId;
            Description = "Description : " + debugId;
            IsAlreadyRead = debugId < 5;
        }

        public CollectionStoryModel(ResponseBody.BasicData.StoryData data)
        {
            Id = data.Id;
            Name = data.Name;
            Description = data.Description;
            IsAlreadyRead = data.IsAlreadyRead;
        }

        /// <summary>
        /// Entries made through this constructor are marked read.
        /// </summary>
        public CollectionStoryModel(int id, string name, string description)
        {
            Id = id;
            Name = name;
            Description = description;
            IsAlreadyRead = true;
        }

        public int         Id { get; private set; }
        public string      Name { get; private set; }
        public string      Description { get; private set; }
        public bool        IsAlreadyRead { get; private set; }

        public Sprite      Thumbnail { get; private set; }
        public VideoClip   Movie { get; private set; }

        /// <summary>
        /// Shared by all instances and only incremented, so ids from the parameterless constructor
        /// keep rising for the life of the process.
        /// </summary>
        private static int debugId = 0;

        public void LoadThumbnail(Action completeEvent)
        {
            string filename = string.Format(thumbnailPath, Id);

            // Every retry prompt is answered with ignore. Both the sprite and the error callbacks
            // invoke completeEvent, so the caller continues even without a thumbnail; on error,
            // Thumbnail keeps its previous value, which is null if nothing was loaded before.
            VELBEVEX.AssetBundle.AssetLoader.LoadAsObservable<Sprite>(filename, retryHandlingEvent: (ex, retry, error, ignore) => ignore()).Subscribe(
                (Sprite sp) =>
                {
                    Thumbnail = sp;
                    if (completeEvent != null)
                    {
                        completeEvent();
                    }
                }, 
                (Exception ex) =>
                {
                    Debug.LogWarning("サムネイル画像が存在しません。 id: " + Id);
                    if (completeEvent != null)
                    {
                        completeEvent();
                    }
                });
        }
    }
}

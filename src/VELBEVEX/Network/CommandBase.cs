/*
 * Defines what every network command shares: a request body serialized to JSON with per-call API
 * stamp fields, a response body parsed by each subclass, and callbacks for success, error and
 * critical outcomes. A caller subscribes through OnRequestAsObservable or the obsolete Play, which
 * store the callbacks and queue the command on NetworkManager.InitializedEvent so that
 * NetworkManager.Request sends it. The stored callbacks turn the outcome into Rx notifications.
 */
using System;
using UnityEngine;
using UniRx;

namespace VELBEVEX.Network
{
    public abstract class CommandBase
    {
        public SucceededDelegate SucceededEvent { get; protected set; }

        public ErrorDelegate ErrorEvent { get; protected set; }

        public CriticalDelegate CriticalEvent { get; protected set; }

        public virtual string ApiName { get; protected set; }

        public string RequestJson
        {
            get
            {
                // SetRequired runs first so a fresh ApiBase stamps the current action time,
                // platform and client version into the body before it is serialized.
                Request.SetRequired();
                return JsonUtility.ToJson(Request);
            }
            set
            {
                // Overwrites the fields of the existing Request in place. Fields missing from the
                // JSON keep their current values, and a subclass must already have set Request.
                JsonUtility.FromJsonOverwrite(value, Request);
            }
        }

        protected RequestBodyBase Request { get; set; }

        public ResponseBodyBase ResponseBase { get; protected set; }

        [System.Obsolete("Please use OnRequestAsObservable")]
        public void Play(SucceededDelegate succeededEvent, ErrorDelegate errorEvent)
        {
            this.SucceededEvent = succeededEvent;
            this.ErrorEvent = errorEvent;
            // Critical outcomes do nothing in this path.
            this.CriticalEvent = () => { };
            NetworkManager.InitializedEvent += () => 
            {
                NetworkManager.Request(this);
            };
        }

        public IObservable<T> OnRequestAsObservable<T>() where T : CommandBase
        {
            // The body below runs once per subscription, so each subscriber replaces the three
            // callbacks and adds another InitializedEvent handler that sends the request.
            return Observable.Create<T>(observer =>
                {
                    this.SucceededEvent = () => 
                    {
                        observer.OnNext(this as T);
                        // Success delivers the command itself, cast to T, as the only value and
                        // then completes.
                        observer.OnCompleted();
                    };
                    this.ErrorEvent = (ex) =>
                    {
                        observer.OnError(ex);
                    };
                    this.CriticalEvent = () => 
                    {
                        // A critical outcome completes the sequence with no value, so subscribers
                        // see OnCompleted without any OnNext.
                        observer.OnCompleted();
                    };
                    NetworkManager.InitializedEvent += () => 
                    {
                        NetworkManager.Request(this);
                    };

                    return Disposable.Create(() => 
                    {
                    });
                });
        }

        public abstract class RequestBodyBase
        {
            protected abstract ApiBase Api { get; set; }

            protected virtual UserBase User { get; set; }

            public void SetRequired()
            {
                // A new ApiBase on each call refreshes the stamp values. User adds its own
                // required fields only when a subclass supplies one.
                this.Api = new ApiBase();
                if (User != null)
                {
                    User.SetRequired();
                }
            }
        }

        [System.Serializable]
        public class ApiBase
        {
            [SerializeField]
            string atime;

            [SerializeField]
            int platform;

            [SerializeField]
            string cver;

            /// <summary>
            /// Reads NetworkManager at construction, so the values are those current when
            /// SetRequired runs, not when the request body was made.
            /// </summary>
            public ApiBase()
            {
                atime = NetworkManager.ActionTime;
                platform = NetworkManager.Config.Platform;
                cver = NetworkManager.ClientVersion;
            }
        }

        public class UserBase
        {
            public UserBase()
            {
            }

            public virtual void SetRequired()
            {
            }
        }

        public abstract class ResponseBodyBase
        {
            [SerializeField]
            long timestamp;

            public long Timestamp
            {
                get { return this.timestamp; }
                protected set { this.timestamp = value; }
            }

            [SerializeField]
            string message;

            public string Message
            {
                get { return this.message; }
                protected set { this.message = value; }
            }

            public abstract ResponseDataBase Data { get; protected set; }

            protected ResponseBodyBase()
            {
            }
        }

        public abstract class ResponseDataBase
        {
            /// <summary>
            /// These field names must equal the JSON keys, because JsonUtility binds by field name.
            /// Renaming a field stops it from being filled.
            /// </summary>
            [SerializeField]
            string sessionid;

            public string Sessionid { get { return this.sessionid; } }

            [SerializeField]
            string shared_key;

            public string SharedKey { get { return this.shared_key; } }

            [SerializeField]
            string uid;

            public string Uid { get { return this.uid; } }

            [SerializeField]
            string pwd;

            public string Pwd { get { return this.pwd; } }

            [SerializeField]
            string url_update;

            public string UrlUpdate { get { return this.url_update; } }

            protected ResponseDataBase()
            {
            }
        }

        /// <summary>
        /// Each concrete command parses the server JSON into its own response type here.
        /// </summary>
        public abstract void SetResponseBody(string json);
    }

    public static class CommandBaseExtensions
    {
        /// <summary>
        /// Lets callers write command.OnRequestAsObservable() with T inferred as the command's own
        /// type.
        /// </summary>
        public static IObservable<T> OnRequestAsObservable<T>(this T self) where T : CommandBase
        {
            return self.OnRequestAsObservable<T>();
        }
    }
}

/*
 * Holds the session values carried between requests: the shared key, which starts from the given
 * one, the session id and the last server timestamp.
 */
using UnityEngine;

namespace VELBEVEX.Network
{
    public class NetworkActivity
    {
        public NetworkActivity(string sharedKey)
        {
            this.SharedKey = sharedKey;
        }
        
        public string SharedKey { get; private set; }

        public string SessionId { get; private set; }

        public long TimeStamp { get; private set; }

        /// <summary>
        /// The timestamp is always replaced. An empty or null key or session id keeps the previous
        /// value, so responses that omit them don't erase the session.
        /// </summary>
        public void Update(string sharedKey, string sessionId, long timeStamp)
        {
            this.TimeStamp = timeStamp;
            if (!string.IsNullOrEmpty(sharedKey))
                this.SharedKey = sharedKey;
            if (!string.IsNullOrEmpty(sessionId))
                this.SessionId = sessionId;
        }
    }
}

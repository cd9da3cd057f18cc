// Stand-in for the chat client library and its chat server, in one process, no sockets:
// channels are kept in memory; what a client gets is queued and handed to its listener in Service().
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
    public enum ChatState { Uninitialized, ConnectedToFrontEnd }

    public interface IChatClientListener
    {
        void OnGetMessages(string channelName, string[] senders, object[] messages);
    }

    public class AuthenticationValues
    {
        public AuthenticationValues(string userId) { UserId = userId; }
        public string UserId { get; set; }
    }

    public class ChatClient
    {
        static readonly Dictionary<string, List<ChatClient>> channels = new Dictionary<string, List<ChatClient>>();
        readonly IChatClientListener listener;
        readonly Queue<Action> pending = new Queue<Action>();

        public ChatClient(IChatClientListener listener) { this.listener = listener; }

        ChatState State;
        string UserId;

        public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
        {
            UserId = authValues == null ? string.Empty : authValues.UserId;
            State = ChatState.ConnectedToFrontEnd;
            return true;
        }

        public void Service()
        {
            while (pending.Count > 0) pending.Dequeue()();
        }

        public bool Subscribe(string[] channelNames)
        {
            if (State != ChatState.ConnectedToFrontEnd) return false;
            foreach (string c in channelNames)
            {
                if (!channels.ContainsKey(c)) channels[c] = new List<ChatClient>();
                if (!channels[c].Contains(this)) channels[c].Add(this);
            }
            return true;
        }

        public bool Unsubscribe(string[] channelNames)
        {
            if (State != ChatState.ConnectedToFrontEnd) return false;
            foreach (string c in channelNames)
                if (channels.ContainsKey(c)) channels[c].Remove(this);
            return true;
        }

        // Every subscriber of the channel in this process gets it, the sender too; a client whose
        // listener was destroyed by the engine drops out.
        public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
        {
            if (State != ChatState.ConnectedToFrontEnd || !channels.ContainsKey(channelName)) return false;
            List<ChatClient> subscribers = channels[channelName];
            subscribers.RemoveAll(c => c.listener is UnityEngine.Object && (UnityEngine.Object)c.listener == null);
            foreach (ChatClient c in subscribers)
            {
                string[] senders = { UserId };
                object[] messages = { message };
                c.pending.Enqueue(() => c.listener.OnGetMessages(channelName, senders, messages));
            }
            return true;
        }
    }
}

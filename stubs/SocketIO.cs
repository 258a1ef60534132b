// Stand-in for Socket.IO for Unity (SocketIO, JSONObject): the socket reaches the game-server stand-ins
// in-process by its url; their events arrive on a following frame. JSONObject is handed on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class JSONObject
{
    internal readonly JToken token;
    public JSONObject(string json) { token = JToken.Parse(json); }
    internal JSONObject(JToken token) { this.token = token; }
    public override string ToString() { return token.ToString(Formatting.None); }
}

namespace SocketIO
{
    public class SocketIOEvent
    {
        public string name;
        public JSONObject data;
    }

    public class SocketIOComponent : MonoBehaviour
    {
        internal static readonly List<SocketIOComponent> sockets = new List<SocketIOComponent>();
        public string url;
        internal readonly Queue<SocketIOEvent> inbox = new Queue<SocketIOEvent>();
        readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        GameServer server;

        void Awake() { sockets.Add(this); }

        void Start()
        {
            if (GameServer.servers.TryGetValue(url, out server)) server.Connect(this);
            else Debug.LogWarning("SocketIO: cannot connect to " + url);
        }

        void Update()
        {
            while (inbox.Count > 0)
            {
                SocketIOEvent e = inbox.Dequeue();
                if (handlers.TryGetValue(e.name, out List<Action<SocketIOEvent>> list))
                    foreach (Action<SocketIOEvent> handler in list.ToArray()) Engine.Invoke(() => handler(e));
            }
        }

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            if (!handlers.ContainsKey(ev)) handlers[ev] = new List<Action<SocketIOEvent>>();
            handlers[ev].Add(callback);
        }

        public void Emit(string ev, JSONObject data)
        {
            server?.Receive(this, ev, data.token);
        }

        internal void Deliver(string ev, JToken data)
        {
            inbox.Enqueue(new SocketIOEvent { name = ev, data = new JSONObject(data.DeepClone()) });
        }
    }
}

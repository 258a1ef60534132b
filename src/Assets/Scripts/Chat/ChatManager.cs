using System;
using SocketIO;
using UnityEngine;

public class ChatManager : MonoBehaviour
{
    public SocketIOComponent chatSocket;
    public GameObject ChatItemPrefab;
    public Transform ChatContent;

    /// <summary>
    /// Chat message from the server
    /// </summary>
    [Serializable]
    private class ChatMessage
    {
        public int avatar;
        public string nickname;
        public string text;
        public int level;
        public string id;
        public string color;
    }

    void Start()
    {
        chatSocket.On("chat", OnChat);
    }

    private void OnChat(SocketIOEvent e)
    {
        ChatMessage message = JsonUtility.FromJson<ChatMessage>(e.data.ToString());
        ChatItem chatItem = Instantiate(ChatItemPrefab, ChatContent).GetComponent<ChatItem>();
        chatItem.SetData(message.avatar, message.nickname, message.text, message.level, message.id, message.color);
    }
}

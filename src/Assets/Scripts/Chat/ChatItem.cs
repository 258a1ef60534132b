using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChatItem : MonoBehaviour
{
    public Image AvatarImage;
    public TextMeshProUGUI NicknameText;
    public TextMeshProUGUI ChatText;
    public GameObject MoneyButton;

    /// <summary>
    /// Holds the sender id for MoneyButtonClick. It stays empty until SetData runs.
    /// </summary>
    private string id = "";

    public void SetData(int avatar, string nickname, string text, int level, string id, string color)
    {
        AvatarImage.sprite = CoreManager.Instance.avatarsHolder.GetAvatar(avatar);
        // The colour arrives without '#', and the level is appended, giving for example "Name
        // (Lv5)".
        NicknameText.text = "<color=#" + color + ">" + nickname + "</color> (Lv" + level + ")";
        ChatText.text = text;
        this.id = id;
        // The button is only switched on in the editor, and nothing here switches it off again.
        if (Application.isEditor)
        {
            MoneyButton.SetActive(true);
        }
    }

    public void MoneyButtonClick()
    {
        // Serialises a ChatMoneyMessage built from 1000 and the stored id, then sends it on the
        // chat socket as the "mmoney" event.
        string ms = JsonUtility.ToJson(new ChatMoneyMessage(1000, id));
        CoreManager.Instance.chatManager.chatSocket.Emit("mmoney", new JSONObject(ms));
    }
}

using SocketIO;
using UnityEngine;

public class JackpotManager : MonoBehaviour
{
    public SocketIOComponent socket;
    public GameObject JackpotPlayerPrefab;
    public Transform PlayersPanel;

    void Start()
    {
        socket.On("jackpot", OnDeposit);
    }

    private void OnDeposit(SocketIOEvent e)
    {
        JackpotUser user = JsonUtility.FromJson<JackpotUser>(e.data.ToString());
        JackpotPlayer jackpotPlayer = Instantiate(JackpotPlayerPrefab, PlayersPanel).GetComponent<JackpotPlayer>();
        jackpotPlayer.SetPlayer(user.avatar, user.value, user.items);
    }
}

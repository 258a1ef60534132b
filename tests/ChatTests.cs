using System.Linq;
using UnityEngine;
using Xunit;

public class ChatTests : GameTest
{
    const string Message = "{\"avatar\":3,\"nickname\":\"Bob\",\"text\":\"gl hf\",\"level\":7,\"id\":\"bob\",\"color\":\"eb4b4b\"}";

    [Fact]
    public void ChatMessageBecomesARowWhoseMoneyButtonSendsMoneyInTheEditor()
    {
        Application.isEditor = true;
        Run("say chat " + Message);
        ChatItem row = On<ChatItem>();
        Assert.Equal("Avatar3", row.AvatarImage.sprite.name);
        Assert.Contains("NicknameText: <color=#eb4b4b>Bob</color> (Lv7)", Show());
        Assert.Contains("ChatText: gl hf", Show());
        Assert.True(row.MoneyButton.activeSelf);
        Run("tap ChatItem MoneyButtonClick");
        Assert.True(Printed("Chat server: mmoney $1000 to bob"));
    }

    [Fact]
    public void OutsideTheEditorTheMoneyButtonStaysHidden()
    {
        Run("say chat " + Message);
        Assert.False(On<ChatItem>().MoneyButton.activeSelf);
    }

    [Fact]
    public void JackpotDepositBecomesARowWithItsSkins()
    {
        Run("say jackpot {\"avatar\":1,\"name\":\"Bob\",\"device_id\":\"bob-phone\",\"value\":14.85,\"items\":[11,13]}");
        JackpotPlayer row = On<JackpotPlayer>();
        Assert.Equal("Avatar1", row.PlayerIcon.sprite.name);
        Assert.Equal("Deposit\n" + Dollars(14.85), row.TotalDeposit.text);
        Assert.Equal(new[] { Dollars(14.5), Dollars(0.35) }, row.SkinsPanel.GetComponentsInChildren<JackpotSkinItem>().Select(s => s.SkinPrice.text));
        Assert.Equal("11", row.SkinsPanel.GetComponentsInChildren<JackpotSkinItem>()[0].SkinIcon.sprite.name);
    }
}

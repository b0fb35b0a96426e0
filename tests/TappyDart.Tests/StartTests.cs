using Xunit;

public class StartTests
{
    [Fact]
    public void MainShowsTheLobbyWithTheFirstLevelBehindIt()
    {
        Play.Start();
        Assert.True(Play.Shown("LobbyPanel"));
        Assert.False(Play.Shown("LoadingPanel"));
        Assert.Equal("0", Play.Find("UIRoot/center/LobbyPanel/Gold/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(3, Manager.Get<GoodsManager>().Count);
    }
}

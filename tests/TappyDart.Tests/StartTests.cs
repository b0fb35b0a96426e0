/*
 * Checks startup: after three seconds the lobby shows, the loading panel is gone, gold reads 0,
 * and three goods exist.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void MainShowsTheLobbyWithTheFirstLevelBehindIt()
    {
        Play.Start();
        Engine.Run(3);
        Assert.NotNull(Play.Ui("center/LobbyPanel"));
        Assert.Null(Play.Ui("center/LoadingPanel"));
        Assert.Equal("0", Play.Text("center/LobbyPanel/Gold/Text"));
        Assert.Equal(3, Play.Goods.Count);
    }
}

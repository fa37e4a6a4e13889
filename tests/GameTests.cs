using UnityEngine;
using Xunit;

public class GameTests
{
    public GameTests() => Host.Load();

    [Fact]
    public void ClickBuildsATowerOnAFreeCellWithEnoughGold()
    {
        Assert.Matches("Gold: 50 .* towers 1 ", Host.Run("click 0"));
        Host.Run("click 2");
        Assert.Matches("Gold: 50 .* towers 1 ", Host.Run("click 0"));
        Host.Set(Object.FindObjectOfType<Resources>(), "gold", 49);
        Assert.Contains("towers 1 ", Host.Run("click 1"));
        Host.Set(Object.FindObjectOfType<Resources>(), "gold", 50);
        Assert.Matches("Gold: 0 .* towers 2 ", Host.Run("click 1"));
    }

    [Fact]
    public void EnemyFacesTheWaypointThatItWalksTo()
    {
        Host.Run("wait 11");
        Assert.True(Object.FindObjectOfType<Enemy>().transform.forward.x > 0.99f);
    }
}

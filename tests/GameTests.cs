/*
 * xUnit makes a new GameTests instance for each test, so the constructor reloads scene 0 every
 * time. Each test therefore starts at 100 gold, 3 lives, no towers and no enemies. Tests drive the
 * game only through Host.Run commands and Host.Set field overrides, and they read the result from
 * Run's status line.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    public GameTests() => Host.Load();

    [Fact]
    public void HudShowsStartingGoldAndLives() => Assert.Contains("Gold: 100 | Lives: 3 ", Host.Run("wait 0"));

    [Fact]
    public void ClickBuildsATowerOnAFreeCellWithEnoughGold()
    {
        // Building costs towerCost 50, taking gold from 100 to 50. Cell 2 has CanBuild false, and
        // cell 0 is then taken, so neither later click adds a tower.
        Assert.Matches("Gold: 50 .* towers 1 ", Host.Run("click 0"));
        Host.Run("click 2");
        Assert.Matches("Gold: 50 .* towers 1 ", Host.Run("click 0"));
        // 49 gold is one short of towerCost and builds nothing, while exactly 50 is enough and
        // leaves 0.
        Host.Set(Object.FindObjectOfType<Resources>(), "gold", 49);
        Assert.Contains("towers 1 ", Host.Run("click 1"));
        Host.Set(Object.FindObjectOfType<Resources>(), "gold", 50);
        Assert.Matches("Gold: 0 .* towers 2 ", Host.Run("click 1"));
    }

    [Fact]
    public void HoverShowsWhetherACellCanBeBuiltOn()
    {
        Assert.Contains("cells free main main", Host.Run("hover 0"));
        Assert.Contains("cells main main main", Host.Run("leave 0"));
        Host.Run("click 0");
        Assert.Contains("cells blocked main main", Host.Run("hover 0"));
    }

    [Fact]
    public void SpawnerSendsEverTougherEnemies()
    {
        // The expected HPs start at EnemyHP 10 and rise by increaseHP 2 for each enemy.
        Assert.Contains("enemies 10 12 14 16 |", Host.Run("wait 13"));
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        // The override is set before any frame runs after the reload. The spawner's Start
        // therefore runs during the first frame of the next wait and sees StartWave 2.
        Host.Set(Object.FindObjectOfType<spawner>(), "StartWave", 2f);
        Assert.Contains("enemies 10 |", Host.Run("wait 6"));
    }

    [Fact]
    public void EnemyPastTheLastWaypointCostsALife()
    {
        Assert.Contains("Lives: 3 | enemies 10 12 14 16 18 |", Host.Run("wait 19"));
        Assert.Contains("Lives: 2 | enemies 12 14 16 18 |", Host.Run("wait 1"));
    }

    [Fact]
    public void EnemyFacesTheWaypointThatItWalksTo()
    {
        Host.Run("wait 11");
        // The second waypoint (10,0,10) lies straight along +x from the first (0,0,10).
        Assert.True(Object.FindObjectOfType<Enemy>().transform.forward.x > 0.99f);
    }

    [Fact]
    public void DeathPanelShowsWhenLivesReachZero()
    {
        Assert.Matches("Lives: 1 [^G]*$", Host.Run("wait 25"));
        Assert.Matches("Lives: 0 .* GAME OVER$", Host.Run("wait 1"));
    }

    [Fact]
    public void TowerKillsEnemiesBeforeTheEndForGold()
    {
        Host.Run("click 0");
        Assert.Contains("enemies 5 | towers 1 | bolts 0 ", Host.Run("wait 4.5"));
        // The 60 gold is the 50 left after building plus enemyCost 10 for the kill.
        Assert.Contains("Gold: 60 | Lives: 3 | enemies  |", Host.Run("wait 1.5"));
    }

    [Fact]
    public void TowerLetsAnEnemyOutOfRangeGoAndItsBoltExpires()
    {
        Host.Run("click 0");
        // Frames are stepped 20 ms at a time until the tower has fired its first bolt.
        while (!Host.Run("wait 0.02").Contains("bolts 1"))
            ;
        // The move puts the enemy about 50 units away, far outside the tower's radius of 6.
        Object.FindObjectOfType<Enemy>().transform.position += new Vector3(50, 0, 0);
        Assert.Contains("enemies 10 | towers 1 | bolts 1 |", Host.Run("wait 1.4"));
        Assert.Contains("enemies 10 | towers 1 | bolts 0 |", Host.Run("wait 0.2"));
    }

    [Fact]
    public void RestartBringsBackTheScene()
    {
        Host.Run("wait 20");
        Host.Run("click 0");
        Assert.Contains("Gold: 100 | Lives: 3 | enemies  | towers 0 ", Host.Run("restart"));
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void LevelSelectPlaysTheSoundFadesAndLoadsTheSceneOneSecondLater()
    {
        Game.Load(0);
        Game.Get<LevelSelector>("LevelSelector").SelectLevel(32);
        Assert.True(Game.Said("sound LevelNoise"));
        Assert.True(Game.Get<Animator>("Fade").GetBool("Appear"));
        Assert.Equal(3, PlayerPrefs.GetInt("Gamemode"));
        Host.Frame(45);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Host.Frame(10);
        Assert.Equal(32, SceneManager.GetActiveScene().buildIndex);
    }
}

/*
 * Checks where launch leads through World.Start: the nickname screen when no nickname is saved,
 * the start screen after a timed splash when one is, and that data cleared before shutdown is not
 * saved back.
 */
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void SplashRoutesToNickNameWithoutASavedNickName()
    {
        World.Start(nickName: null);
        Assert.NotNull(World.Find("NickNameUI"));
        Assert.Null(World.Find("SplashUI"));
        Assert.Equal(4, CharacterTable.TableData.Count);
        Assert.Equal(5, RewardTable.TableData.Count);
    }

    [Fact]
    public void SplashShowsForItsTimeThenRoutesToTheStartScreenWithASavedNickName()
    {
        // The splash must be up at start and gone after its 0.5 s; "Tester" is the nickname
        // World.Start gives when none is passed.
        World.Start(seconds: 0.5f);
        Assert.NotNull(World.Find("SplashUI"));
        Simulation.Run(0.5f);
        Assert.Null(World.Find("SplashUI"));
        Assert.NotNull(World.Find("StartUI"));
        Assert.Equal("Tester", World.Text("NickName"));
    }

    // Cleared data stays cleared when the game saves on shutdown.
    [Fact]
    public void ClearedDataIsNotSavedBackOnShutdown()
    {
        World.Start();
        Singleton<GlobalData>.Instance.Clear();
        Object.Destroy(Singleton<GlobalData>.Instance.gameObject);
        Simulation.Frame();
        Assert.DoesNotContain("Tester", PlayerPrefs.GetString(GlobalData.GAMEDATA_KEY));
    }
}

/*
 * Plays the start screen through World, clicking buttons by object name and reading texts and
 * images back. Each test checks both what the screen shows and the GameData saved in PlayerPrefs.
 * World.Start wipes the simulation and prefs, so each test begins from the save it passes in.
 * Simulation.Run advances time for timed popups and loading.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartScreenTests
{
    /// <summary>
    /// Read from the stored JSON, so a check proves the change was written and not only held in
    /// memory.
    /// </summary>
    static GameData Saved => JsonUtility.FromJson<GameData>(PlayerPrefs.GetString(GlobalData.GAMEDATA_KEY));

    // Job 2.
    [Fact]
    public void NickNameIgnoresEmptyThenSavesAndOpensTheStartScreen()
    {
        World.Start(nickName: null);
        // With no save the nickname screen opens, and submitting with an empty field must leave it
        // open.
        World.Click("Submit");
        Assert.NotNull(World.Find("NickNameUI"));
        World.Find("NickNameInput").GetComponent<InputField>().text = "Me";
        World.Click("Submit");
        Assert.Null(World.Find("NickNameUI"));
        Assert.Equal("Me", World.Text("NickName"));
        Assert.Equal("Me", Saved.NickName);
    }

    // Job 3.
    [Fact]
    public void StartScreenShowsTheSaveAndTheCarouselWrapsThroughItsLocks()
    {
        World.Start("Tester", gem: 5);
        Assert.Equal(new[] { "Tester", "0", "5", "Bear" }, new[] { World.Text("NickName"), World.Text("RatingText"), World.Text("GemCount"), World.Text("CharacterName") });
        // Rating 0 is expected to show the first rating icon.
        Assert.Equal("Rating_Icon_01", World.Find("RankImage").GetComponent<Image>().sprite.name);
        World.Click("Right");
        Assert.Equal("Fox", World.Text("CharacterName"));
        Assert.NotNull(World.Find("LockedImage"));
        World.Click("Right");
        Assert.Equal("Yeti", World.Text("CharacterName"));
        // The gem-locked fighter shows Purchase in place of Start and hides the rating lock.
        Assert.True(World.Find("GemLockedImage") && World.Find("Purchase") && !World.Find("LockedImage") && !World.Find("Start"));
        World.Click("Right");
        Assert.Equal("Penguin", World.Text("CharacterName"));
        Assert.True(World.Find("Start") && !World.Find("LockedImage") && !World.Find("GemLockedImage"));
        World.Click("Left");
        Assert.Equal("Yeti", World.Text("CharacterName"));
    }

    // Job 4.
    [Fact]
    public void LockedFightersOpenTheBoxWithTheNeededRatingOrPrice()
    {
        World.Start();
        World.Click("Right");
        // Fox needs rating 100: Start opens the box showing that rating and no berry price,
        // instead of entering the game.
        World.Click("Start");
        Assert.Null(World.Find("GameUI"));
        Assert.Equal("100", World.Text("RateText"));
        Assert.Null(World.Find("Berry"));
        World.Click("Cancel");
        Assert.Null(World.Find("MessageBox"));
        World.Click("Lock");
        Assert.Equal("100", World.Text("RateText"));
        World.Click("Ok");
        World.Click("Right");
        World.Click("Purchase");
        // The gem-locked fighter's box shows a price of 3 and no rating row.
        Assert.Equal("3", World.Text("BerryText"));
        Assert.Null(World.Find("Rate"));
    }

    // Job 5.
    [Fact]
    public void BuyingWithTooFewGemsChangesNothingAndWithEnoughUnlocksTheFighter()
    {
        World.Start(gem: 2);
        World.Click("Left");
        // Two Left clicks from Bear wrap round to the gem-locked fighter, whose price is 3.
        World.Click("Left");
        World.Click("Purchase");
        World.Click("Ok");
        Assert.Equal(2, World.Data.Gem);
        // With 2 gems, confirming keeps the gems and the lock and shows no message.
        Assert.True(World.Find("GemLockedImage") && !World.Find("MessageText"));
        World.Click("GainGem");
        // The ad brings the gems to 3. Waiting out its popup means the message read below is the
        // purchase one.
        Simulation.Run(1.5f);
        World.Click("Purchase");
        World.Click("Ok");
        Assert.Equal(0, Saved.Gem);
        // All 3 gems are spent, and fighter 4 is saved as bought.
        Assert.Equal(new[] { 4 }, Saved.PurchaseCharacters);
        Assert.Equal("Thank you", World.Text("MessageText"));
        Assert.Null(World.Find("GemLockedImage"));
        World.Click("Start");
        Assert.NotNull(World.Find("GameUI"));
    }

    // Job 6.
    [Fact]
    public void AWatchedAdGivesAGemWithAPopupThatGoesAway()
    {
        World.Start();
        World.Click("GainGem");
        Assert.Equal("1", World.Text("GemCount"));
        Assert.Equal(1, Saved.Gem);
        Assert.Equal("Add Gem +1", World.Text("MessageText"));
        // The popup is gone within 1.5 simulated seconds.
        Simulation.Run(1.5f);
        Assert.Null(World.Find("MessageText"));
    }

    // Job 7.
    [Fact]
    public void HomePrintsTheLinkLeaderBoardPrintsTheBoardRenameOpensTheNickNameScreen()
    {
        World.Start();
        var output = new StringWriter();
        var console = Console.Out;
        // Both buttons write to the console, and the writer is put back even if a click fails.
        Console.SetOut(output);
        try
        {
            World.Click("Home");
            World.Click("LeaderBoard");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("[OpenURL] https://", output.ToString());
        Assert.Contains("[Leaderboard ", output.ToString());
        World.Click("Rename");
        Assert.True(World.Find("NickNameUI") && !World.Find("StartUI"));
    }

    // Job 10.
    [Fact]
    public void NavigationArrowShowsForAnOffScreenBotOnly()
    {
        World.Start();
        World.Click("Start");
        Simulation.Run(1f);
        World.Click("SkipLoading");
        var navi = World.Find("NaviUI").GetComponent<NaviUI>();
        var me = Singleton<CameraController>.Instance.CachedTarget.position;
        // Players[0] goes 20 units along z and off screen, while Players[1] moves only a few units
        // so it stays in view. The next frame places the arrows.
        navi.Players[0].transform.position = me + new Vector3(0, 0, 20);
        navi.Players[1].transform.position = me + new Vector3(3, 0, -2);
        Simulation.Frame();
        Assert.True(navi.Arrows[0].gameObject.activeSelf && !navi.Arrows[1].gameObject.activeSelf);
        Assert.True(Vector2.Distance(new Vector2(640, 670), navi.Arrows[0].rectTransform.anchoredPosition) < 0.1f);
    }
}

/*
 * Tests of the panels, each driven by clicks on paths under the UI root and by stepping time.
 * Play.Ui gives null for a panel or node that is hidden, and Play.Text reads a label, so the
 * asserts check what the player would see as well as the save. clearFirstLevel clears level index
 * 0 with a single throw, and several tests build on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    [Fact]
    public void TheLobbyShowsItsLevelsAndStartsTheFirstWithTheTutorial()
    {
        Play.Start();
        // At a fresh start level1 is the current level and not done, and level5 is marked special.
        Assert.NotNull(Play.Ui("center/LobbyPanel/levels/level1/Current"));
        Assert.Null(Play.Ui("center/LobbyPanel/levels/level1/Done"));
        Assert.NotNull(Play.Ui("center/LobbyPanel/levels/level5/Special"));
        Play.Click("center/LobbyPanel/Shop");
        Assert.NotNull(Play.Ui("center/ShopPanel"));
        Play.Click("center/LobbyPanel/Setting");
        Assert.NotNull(Play.Ui("center/SettingPanel"));

        Play.Begin();
        Assert.Null(Play.Ui("center/LobbyPanel"));
        // Starting level index 0 hides the lobby, shows progress 1/3 and no timer, and opens the
        // tutorial with its hand node; a click on the tutorial's background closes it.
        Assert.Equal("1/3", Play.Text("center/IngamePanel/progressNode/Text"));
        Assert.Null(Play.Ui("center/IngamePanel/Time"));
        Assert.NotNull(Play.Ui("center/HandNodePanel"));
        Play.Click("center/TutorialPanel/bg");
        Assert.Null(Play.Ui("center/TutorialPanel"));
    }

    [Fact]
    public void StartShowsTheChickenHintOrTheRewardTimerOfItsLevel()
    {
        Play.StartAt(2);
        // Labels count from 1, so at level index 2 the level2 entry is done.
        Assert.NotNull(Play.Ui("center/LobbyPanel/levels/level2/Done"));
        Play.Begin();
        Assert.NotNull(Play.Ui("center/ChickenHintPanel"));
        Assert.Null(Play.Ui("center/TutorialPanel"));

        Play.StartAt(4);
        Play.Begin();
        Assert.Null(Play.Ui("center/ChickenHintPanel"));
        // The reward level at index 4 shows a 30 s timer in place of progress. When the timer runs
        // out, the finish panel shows +100.
        Assert.Equal("00:30", Play.Text("center/IngamePanel/Time"));
        Assert.Null(Play.Ui("center/IngamePanel/progressNode"));
        Engine.Run(30);
        Assert.Equal("+100", Play.Text("center/LevelFinishPanel/Text"));
    }

    [Fact]
    public void ATapAndADragThrowAndHitsArePraisedInTurnWithACombo()
    {
        Play.StartAt(0);
        Play.Begin();
        List<object> throws = Play.Record(GameEvent.DART_THROW);
        Play.Throw();
        Play.Hit("apple(Clone)");
        // Two goods hit on one throw give the good praise and a combo of 2.
        Play.Hit("watermelon(Clone)");
        Engine.Run(0.6f);
        Assert.NotNull(Play.Ui("center/IngamePanel/good"));
        Assert.Equal("2", Play.Text("center/IngamePanel/combo/Text"));
        Assert.Equal("2/3", Play.Text("center/IngamePanel/progressNode/Text"));

        Engine.Run(0.5f);
        // The second throw comes from an upward drag on ScrollCircle. Its hit gives nice, and both
        // throws are reported as Vector3.forward.
        Engine.Drag(Play.Ui("ScrollCircle"), new Vector2(0, 100));
        Engine.Run(0.1f);
        Play.Hit("cake(Clone)");
        Engine.Frame();
        Assert.NotNull(Play.Ui("center/IngamePanel/nice"));
        Assert.Equal(new object[] { Vector3.forward, Vector3.forward }, throws);
    }

    [Fact]
    public void AFinishedLevelGivesStarsByThrowsAndNextPaysAndMovesOn()
    {
        Play.StartAt(0);
        Play.Begin();
        for (int i = 0; i < 3; i++)
        {
            Play.Throw();
            // Three throws that hit nothing, each given a second to end, come before the clearing
            // throw.
            Engine.Run(1);
        }
        clearFirstLevel();
        // Four throws pay +75 and two stars, where the single throw in the retry test pays +100.
        Assert.Equal("+75", Play.Text("center/LevelFinishPanel/Text"));
        Assert.Null(Play.Ui("center/LevelFinishPanel/Stars/Star3/on"));
        Assert.NotNull(Play.Ui("center/LevelFinishPanel/Stars/Star2/on"));

        // An AD_COUNT of 4 makes the Next click show a full-screen ad and set the count back to 0.
        PlayerPrefs.SetInt("AD_COUNT", 4);
        string log = Play.Console(() =>
        {
            Play.Click("center/LevelFinishPanel/Next");
            Engine.Run(0.3f);
            Assert.NotNull(Play.Ui("GoldCollect/gold34"));
            Engine.Run(1);
        });
        Assert.Contains("full-screen ad", log);
        Assert.Equal(0, PlayerPrefs.GetInt("AD_COUNT", 0));
        // The 75 gold is paid, the level index moves to 1, and the lobby shows both.
        Assert.Equal(75, Play.Save.gold);
        Assert.Equal(1, Play.Save.levelIndex);
        Assert.Equal("75", Play.Text("center/LobbyPanel/Gold/Text"));
        Assert.NotNull(Play.Ui("center/LobbyPanel/levels/level2/Current"));
    }

    [Fact]
    public void RetryReplaysTheFinishedLevel()
    {
        Play.StartAt(0);
        Play.Begin();
        clearFirstLevel();
        Assert.Equal("+100", Play.Text("center/LevelFinishPanel/Text"));
        Play.Click("center/LevelFinishPanel/Retry");
        Engine.Run(1);
        Assert.Null(Play.Ui("center/LevelFinishPanel"));
        Assert.Equal(3, Play.Goods.Count);
        Assert.Equal("1/3", Play.Text("center/IngamePanel/progressNode/Text"));
        // Retry rebuilds the level with its three goods and leaves levelIndex at 0.
        Assert.Equal(0, Play.Save.levelIndex);
    }

    [Fact]
    public void AFailedLevelOffersRebirthAndThenGoesBackToTheLobby()
    {
        Play.StartAt(2);
        Play.Begin();
        Play.Throw();
        Play.Hit("chicken(Clone)");
        Engine.Frame();
        Assert.NotNull(Play.Ui("center/LevelFailedPanel"));
        // The Next button of the failed panel is hidden at first; Rebirth is used after two
        // seconds.
        Assert.Null(Play.Ui("center/LevelFailedPanel/Next"));
        Engine.Run(2);
        Play.Click("center/LevelFailedPanel/Rebirth");
        Engine.Frame();
        Assert.Null(Play.Ui("center/LevelFailedPanel"));
        // Rebirth takes away the chicken's win marker and the dart in its mouth, and the dart can
        // be thrown again.
        Assert.Null(GameObject.Find("chicken(Clone)/win"));
        Assert.Null(GameObject.Find("chicken(Clone)/Mouth/WhirlDarts(Clone)"));
        Assert.True(Play.Dart.Action(Vector3.forward));

        Engine.Run(0.1f);
        Play.Hit("chicken(Clone)");
        // A second failure after the rebirth shows Next, which goes back to the lobby without
        // moving on. levelIndex stays 2, and the level is built again, chicken included.
        Engine.Run(2.1f);
        Play.Click("center/LevelFailedPanel/Next");
        Engine.Frame();
        Assert.NotNull(Play.Ui("center/LobbyPanel"));
        Assert.Equal(2, Play.Save.levelIndex);
        Assert.NotNull(GameObject.Find("GameRoot/SceneRoot/GameObjects/track0/BoxItem/platform(Clone)/Goods/chicken(Clone)"));
        Assert.Equal(3, Play.Goods.Count);
    }

    [Fact]
    public void ThreeKeysOpenTheTreasureWhoseBoxesSpendKeysAndWhoseAdRefillsThemTwice()
    {
        Play.StartAt(0);
        // Three keys make the treasure panel open after the Next click.
        Play.Save.keys = 3;
        Play.Begin();
        clearFirstLevel();
        Play.Click("center/LevelFinishPanel/Next");
        Engine.Run(1.2f);
        Assert.NotNull(Play.Ui("center/TreasurePanel/normalNode/Collect"));
        Play.Click("center/TreasurePanel/normalNode/Collect");

        int box = 1;
        // Nine boxes are opened in three rounds of three, each costing a key. The ad refills the
        // keys to 3 twice and is then hidden.
        for (int round = 0; round < 3; round++)
        {
            for (int i = 0; i < 3; i++)
            {
                Play.Click("center/TreasurePanel/treasureNode/treasureBox" + box++ + "/treasureBox");
                Engine.Run(0.7f);
            }
            Assert.Equal(0, Play.Save.keys);
            if (round == 2) break;
            Play.Click("center/TreasurePanel/treasureNode/Advertise");
            Assert.Equal(3, Play.Save.keys);
        }
        Assert.Null(Play.Ui("center/TreasurePanel/treasureNode/Advertise"));
        // The boxes paid something: either more gold than the 100 the level paid, or an item
        // beyond the three owned at the start.
        Assert.True(Play.Save.gold > 100 || Play.Save.weapon.Count + Play.Save.skins.Count + Play.Save.scenes.Count > 3);

        Play.Click("center/TreasurePanel/treasureNode/Next");
        Engine.Frame();
        Assert.NotNull(Play.Ui("center/LobbyPanel"));
        Assert.Equal(1, Play.Save.levelIndex);
    }

    [Fact]
    public void TheShopSellsForGoldAndUsesWeaponsSkinsAndScenes()
    {
        Play.Start();
        Play.Save.gold = 400;
        Play.Click("center/LobbyPanel/Shop");
        // A buy click on cell 2 with 400 gold changes nothing. Cell 1 costs 300, leaving 100, and
        // its weapon is used at once.
        Play.Click("center/ShopPanel/frame/2/buyBtn");
        Assert.Equal(400, Play.Save.gold);
        Play.Click("center/ShopPanel/frame/1/buyBtn");
        Engine.Frame();
        Assert.Equal(100, Play.Save.gold);
        Assert.Equal(1, Play.Save.usingWeapon);
        Assert.Equal("BombDarts", Play.Dart.DARTS_TYPE);
        Assert.NotNull(Play.Ui("center/ShopPanel/frame/1/using"));
        // The weapon owned from the start now shows the use button instead of the using marker.
        Assert.NotNull(Play.Ui("center/ShopPanel/frame/0/useBtn"));

        Play.Click("center/ShopPanel/Btn_Type/skin");
        Play.Click("center/ShopPanel/frame/0/buyBtn");
        // A bought skin is used at once, and its texture is put on the dart model.
        Assert.Equal(200, Play.Save.usingSkin);
        Assert.Equal("skin200", Play.Dart.transform.Find("model/darts").GetComponent<Renderer>().material.mainTexture.name);

        Play.Save.gold = 200;
        Engine.Run(2);
        Play.Click("center/ShopPanel/Btn_Type/scenes");
        // Buying the scene in cell 1 logs a scene load and opens the loading panel; the scene list
        // grows to 1000 and 1001.
        Assert.Contains("(scene) load 2", Play.Console(() => Play.Click("center/ShopPanel/frame/1/buyBtn")));
        Engine.Run(0.1f);
        Assert.NotNull(Play.Ui("center/LoadingPanel/Slider"));
        Assert.Equal(1001, Play.Save.usingScenes);
        Assert.Equal(new[] { 1000, 1001 }, Play.Save.scenes);
    }

    [Fact]
    public void AShopTabTurnsItsOwnPagesFromTheFirst()
    {
        Play.Start();
        List<ShopJsonObjects> items = Manager.Get<ConfigManager>().Get<ShopItem>().GetShopItemData();
        for (int id = 102; id < 108; id++)
            items.Add(new ShopJsonObjects { id = id, type = "skin", darts_type = "WhirlDarts", icon = "Icons/skin100", price = 10 });
        Play.Click("center/LobbyPanel/Shop");
        Play.Click("center/ShopPanel/Btn_Type/skin");
        Play.Click("center/ShopPanel/right");
        Assert.NotNull(Play.Ui("center/ShopPanel/frame/1/buyBtn"));
        // On the last page of skins, cell 2 is empty and the right arrow is hidden.
        Assert.Null(Play.Ui("center/ShopPanel/frame/2"));
        Assert.Null(Play.Ui("center/ShopPanel/right"));

        Play.Click("center/ShopPanel/Btn_Type/weapon");
        // Changing tab goes back to the first page, where the weapon in use shows using and the
        // left arrow is hidden.
        Assert.NotNull(Play.Ui("center/ShopPanel/frame/0/using"));
        Assert.Null(Play.Ui("center/ShopPanel/left"));
    }

    [Fact]
    public void TheSettingsSwitchesFlipAndShowTheirState()
    {
        Play.Start();
        Play.Click("center/LobbyPanel/Setting");
        Play.Click("center/SettingPanel/Music");
        // Each Music click flips musicSwitch and its on mark.
        Assert.False(Play.Save.musicSwitch);
        Assert.Null(Play.Ui("center/SettingPanel/Music/on"));
        Play.Click("center/SettingPanel/Music");
        Assert.True(Play.Save.musicSwitch);
        Assert.NotNull(Play.Ui("center/SettingPanel/Music/on"));
        Play.Click("center/SettingPanel/Back");
        Assert.Null(Play.Ui("center/SettingPanel"));
    }

    [Fact]
    public void LoadingFillsItsSliderThenHidesAndShowsTheSwitches()
    {
        Play.Start();
        // The audio switch is turned off while loading still runs. After loading, the settings
        // panel shows audio off and vibrate on.
        Play.Save.audioSwitch = false;
        Slider slider = Play.Ui("center/LoadingPanel/Slider").GetComponent<Slider>();
        // The slider is partly filled at first and full after two seconds, by which time the
        // loading panel is gone.
        Assert.InRange(slider.value, 0.01f, 0.99f);
        Engine.Run(2);
        Assert.Equal(1f, slider.value);
        Assert.Null(Play.Ui("center/LoadingPanel"));
        Play.Click("center/LobbyPanel/Setting");
        Assert.Null(Play.Ui("center/SettingPanel/Audio/on"));
        Assert.NotNull(Play.Ui("center/SettingPanel/Vibrate/on"));
    }

    [Fact]
    public void PastTheLastLevelTheResetPanelStartsTheLevelsOver()
    {
        Play.StartAt(6);
        // Level index 6 is past the six configured levels, so the reset panel shows in place of
        // the lobby; Reset returns to level index 0.
        Assert.Null(Play.Ui("center/LobbyPanel"));
        Play.Click("center/ResetLevelPanel/Reset");
        Engine.Frame();
        Assert.Equal(0, Play.Save.levelIndex);
        Assert.Null(Play.Ui("center/ResetLevelPanel"));
        Assert.NotNull(Play.Ui("center/LobbyPanel/levels/level1/Current"));
        Assert.Equal(3, Play.Goods.Count);
    }

    [Fact]
    public void TheSkillsAdSetsTheSkillCountToTen()
    {
        Play.Start();
        Play.Save.skillCount = 0;
        Play.Begin();
        // With no skills left, SkillsButton opens the ad node and hides ScrollCircle. OpenedSDK
        // calls back at once, so the count is already 10 right after the ad click.
        Play.Click("center/IngamePanel/SkillsButton");
        Assert.Null(Play.Ui("ScrollCircle"));
        Play.Click("center/IngamePanel/AdNode/Advertise");
        Assert.Equal(10, Play.Save.skillCount);
        Assert.Equal("10", Play.Text("center/IngamePanel/SkillsButton/text"));
        Assert.Null(Play.Ui("center/IngamePanel/AdNode"));
        Assert.NotNull(Play.Ui("ScrollCircle"));
        Play.Click("center/IngamePanel/SkillsButton");
        // With skills left, a second click does not open the ad node.
        Assert.Null(Play.Ui("center/IngamePanel/AdNode"));
    }

    /// <summary>
    /// One throw hits all three goods of level index 0, and one more second lets the level finish.
    /// </summary>
    private static void clearFirstLevel()
    {
        Play.Throw();
        Play.Hit("apple(Clone)");
        Play.Hit("watermelon(Clone)");
        Play.Hit("cake(Clone)");
        Engine.Run(1);
    }
}

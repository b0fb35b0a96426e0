/*
 * Tests of the save data, the config readers, event delivery, the time format and the sound and
 * vibration switches, driven through the Play helpers and Engine's frame stepping. Most tests
 * begin with Play.Start. A later Play.Start(Play.Folder) begins again over the same folder, so
 * what was written there is read back.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void ProgressIsSavedOnEachChangeAndReadBackByANewStart()
    {
        Play.Start();
        // A fresh save owns exactly one weapon, one skin and one scene: ids 0, 100 and 1000.
        Assert.Equal(new[] { 0 }, Play.Save.weapon);
        Assert.Equal(new[] { 100 }, Play.Save.skins);
        Assert.Equal(new[] { 1000 }, Play.Save.scenes);

        Play.Save.gold = 250;
        Play.Save.keys = 2;
        Play.Save.levelIndex = 3;
        Play.Save.SkinsAdd(101);
        Play.Save.usingSkin = 101;
        // The fields above are set directly. They are only seen after the restart if a save is
        // written after them, and these two settings clicks are the last changes before the
        // restart.
        Play.Click("center/LobbyPanel/Setting");
        Play.Click("center/SettingPanel/Vibrate");

        Play.Start(Play.Folder);
        Assert.Equal(250, Play.Save.gold);
        Assert.Equal(2, Play.Save.keys);
        Assert.Equal(3, Play.Save.levelIndex);
        Assert.Equal(new[] { 100, 101 }, Play.Save.skins);
        Assert.Equal(101, Play.Save.usingSkin);
        Assert.False(Play.Save.vibrateSwitch);
        Assert.Equal("250", Play.Text("center/LobbyPanel/Gold/Text"));
    }

    [Fact]
    public void ASaveThatLacksAKeyReadsTheOthersAndKeepsItsDefault()
    {
        SaveJson save = new SaveJson();
        // keys and usingSkin are missing from this JSON, so they keep their defaults, 0 and 100.
        save.Init(JsonMapper.ToObject("{\"levelIndex\": 4, \"gold\": 9, \"language\": \"en\"}"));
        Assert.Equal(4, save.levelIndex);
        Assert.Equal(0, save.keys);
        Assert.Equal(9, save.gold);
        Assert.Equal("en", save.language);
        Assert.Equal(100, save.usingSkin);
    }

    [Fact]
    public void TheConfigsAnswerFromTheirFiles()
    {
        Play.Start();
        ConfigManager configs = Manager.Get<ConfigManager>();
        LevelConfig levels = configs.Get<LevelConfig>();
        Assert.Equal(6, levels.GetLevelCount());
        Assert.Equal(0, levels.GetLevel(4));
        Assert.Equal(2, levels.GetLoadLevelJson(1));
        Assert.Equal(2, levels.GetLoadLevelJson(6));
        Assert.True(configs.Get<LevelInfo>().GetIsHaveGoodsType(ItemType.Chicken, 3));
        Assert.False(configs.Get<LevelInfo>().GetIsHaveGoodsType(ItemType.Chicken, 1));
        Assert.Equal("Prefabs/Goods/key", configs.Get<GoodsInfo>().LoadGoodsJson(333));
        // An unknown goods id gives an empty path rather than failing.
        Assert.Equal(string.Empty, configs.Get<GoodsInfo>().LoadGoodsJson(99));
        Assert.Equal(3, configs.Get<GoodsInfo>().GetAttackPassGoodsCount());
        List<ShopJsonObjects> items = configs.Get<ShopItem>().GetShopItemData();
        Assert.Equal(new[] { "WhirlDarts", "BombDarts", "SplitDarts" }, items.GetRange(0, 3).ConvertAll(i => i.darts_type));
        Assert.Equal("", configs.Get<TrackConfig>().GetTrackJson().Find(t => t.type == "none").prefab_path);
        Assert.Equal("不了，谢谢", Manager.Get<Language>().GetLanguageJson()["noThanks"].ToString());
    }

    [Fact]
    public void EventsReachTheirListenersOnTheNextTickOrAtOnceAndOnlyOnce()
    {
        Play.Start();
        EventSystem events = Manager.Get<EventSystem>();
        List<object> seen = new List<object>();
        Action<GameEvent, object> listener = (evt, data) => seen.Add(data);
        events.AddListener(GameEvent.SHOP_BUY, listener);
        // The same listener added twice is still called only once per event.
        events.AddListener(GameEvent.SHOP_BUY, listener);

        // Without the third argument, delivery waits for the next frame; with true, it is
        // immediate.
        events.Dispatch(GameEvent.SHOP_BUY, 1);
        Assert.Empty(seen);
        Engine.Frame();
        Assert.Equal(new object[] { 1 }, seen);
        events.Dispatch(GameEvent.SHOP_BUY, 2, true);
        Assert.Equal(new object[] { 1, 2 }, seen);
    }

    [Fact]
    public void TimeIsShownAsMinutesAndSeconds()
    {
        Assert.Equal("01:15", Utils.DisplayTime(75f));
        // Seconds are rounded up: 29.98 shows as 00:30 and 75 as 01:15, while a negative time
        // shows as 00:00.
        Assert.Equal("00:30", Utils.DisplayTime(29.98f));
        Assert.Equal("00:00", Utils.DisplayTime(-0.01f));
    }

    [Fact]
    public void VibrationAndSoundsAreSilentWhileTheirSwitchIsOff()
    {
        Play.Start();
        Play.Save.vibrateSwitch = false;
        Play.Save.audioSwitch = false;
        Play.Begin();
        AudioSource audio = Play.Dart.GetComponent<AudioSource>();
        Assert.DoesNotContain("vibrate", Play.Console(() => { Play.Throw(); Play.Hit("apple(Clone)"); }));
        Assert.Empty(audio.played);

        Play.Save.vibrateSwitch = true;
        Play.Save.audioSwitch = true;
        // One second lets the first throw end, so the dart can be thrown again.
        Engine.Run(1);
        Assert.Contains("vibrate", Play.Console(() => { Play.Throw(); Play.Hit("cake(Clone)"); }));
        Assert.Equal(new[] { "throw", "slash" }, audio.played.ConvertAll(c => c.name));
    }
}

/*
 * Tests of level play: what a level builds, where goods stand, and what each dart kind, the
 * chicken, keys, ropes and moving platforms do. Play.StartAt starts at a level index. Its second
 * number is 1 in the bomb dart test and 2 in the split dart test. Engine.Run steps game time by
 * the seconds given, so each timing check counts the seconds passed since the start or since the
 * last step.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LoadingALevelBuildsItsTracksPlatformsAndStackedGoodsWithAKeyUntilItIsTaken()
    {
        Play.StartAt(1);
        Assert.NotNull(GameObject.Find("GameObjects/track0/track1(Clone)"));
        // Level index 1 holds four goods: one key and three plain goods.
        Assert.Equal(4, Play.Goods.Count);
        Assert.Single(Play.Goods.GetObjects("Keys"));
        Assert.Equal(3, Play.Goods.GetObjects("Goods").Count);
        Assert.All(Play.Goods.GetObjects("Goods"), g => Assert.Matches("^(apple|watermelon|cake)\\(Clone\\)$", g.name));

        // getKeysLevelID is set to 2, the value the key test stores after taking the key at this
        // level. With it set, no key is placed, and four plain goods stand where there were three.
        Play.Save.getKeysLevelID = 2;
        Play.Start(Play.Folder);
        Assert.Empty(Play.Goods.GetObjects("Keys"));
        Assert.Equal(4, Play.Goods.GetObjects("Goods").Count);
    }

    [Fact]
    public void PositionsAreReadWithADotWhateverTheDevicesCulture()
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        // Sets a culture with a comma decimal separator and a dot group separator, under which a
        // culture-bound parse would read "1.5" as 15. The finally block restores the culture for
        // the other tests.
        CultureInfo.CurrentCulture = comma;
        try
        {
            Play.StartAt(1);
            Assert.Equal(1.5f, GameObject.Find("GameObjects/track0/BoxItem").transform.GetChild(1).localPosition.z, 3);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void GoodsStackAtTheHeightsOfTheirKinds()
    {
        Play.StartAt(0);
        Assert.Equal(1.75f, GameObject.Find("apple(Clone)").transform.localPosition.y, 3);
        // The watermelon stands above the apple: 1.75 + 0.6 + 0.5 = 2.85.
        Assert.Equal(1.75f + 1.2f / 2 + 0.5f, GameObject.Find("watermelon(Clone)").transform.localPosition.y, 3);
        Play.StartAt(2);
        Assert.Equal(1f, GameObject.Find("chicken(Clone)").transform.localPosition.y, 3);
        Play.StartAt(3);
        Assert.Equal(1.4f, GameObject.Find("bomb(Clone)").transform.localPosition.y, 3);
    }

    [Fact]
    public void AThrowEndsWithItsHitCountAndTheDartBackAtItsStart()
    {
        Play.StartAt(0);
        Play.Begin();
        List<object> throws = Play.Record(GameEvent.DART_THROW);
        List<object> ends = Play.Record(GameEvent.DART_THROW_END);
        Vector3 start = Play.Dart.transform.position;

        Assert.True(Play.Dart.Action(Vector3.forward));
        // A second Action while the first throw is in flight is refused and returns false.
        Assert.False(Play.Dart.Action(Vector3.forward));
        Engine.Run(0.1f);
        Assert.True(Play.Dart.transform.position.z > start.z);
        Play.Hit("apple(Clone)");
        Engine.Run(1);
        Assert.Single(throws);
        // The throw-end event carries the number of goods hit, 1 here, and the dart is back at its
        // start position.
        Assert.Equal(new object[] { 1 }, ends);
        Assert.Equal(start, Play.Dart.transform.position);
        Assert.True(Play.Dart.Action(Vector3.forward));
    }

    [Fact]
    public void AWhirlDartCutsTheGoodsAndTheLastGoodsClearsTheLevel()
    {
        Play.StartAt(0);
        Play.Begin();
        List<object> hits = Play.Record(GameEvent.GOODS_HIT);
        List<object> clear = Play.Record(GameEvent.GOODS_CLEAR);
        Play.Throw();
        Play.Hit("apple(Clone)");
        Play.Hit("watermelon(Clone)");
        Engine.Frame();
        Assert.Equal(new object[] { "Goods", "Goods" }, hits);
        Assert.Empty(clear);
        Assert.Equal(1, Play.Goods.Count);
        Assert.NotNull(GameObject.Find("GameObjects/apple(Clone)_piece1"));
        // A cut goods leaves pieces named after it with _piece and a number; here piece1 exists
        // but piece2 does not.
        Assert.Null(GameObject.Find("GameObjects/apple(Clone)_piece2"));

        GameObject cake = GameObject.Find("cake(Clone)");
        Play.Hit(cake);
        // The cake's leaving the ground is sent by hand. Five seconds later the level is cleared,
        // and the piece and the cut apple are gone.
        cake.SendMessage("OnCollisionExit", new Collision(GameObject.Find("Ground")));
        Engine.Run(5);
        Assert.Single(clear);
        Assert.Null(GameObject.Find("GameObjects/apple(Clone)_piece1"));
        Assert.Null(GameObject.Find("GameObjects/apple(Clone)"));
    }

    [Fact]
    public void ABombDartExplodesOnGoodsAndStartsOverAndRemovesAHitBomb()
    {
        Play.StartAt(3, 1);
        Play.Begin();
        List<object> ends = Play.Record(GameEvent.DART_THROW_END);
        Play.Throw();
        // The target is the first goods under the platform on track1.
        GameObject goods = GameObject.Find("GameObjects/track1/BoxItem/platform(Clone)/Goods").transform.GetChild(0).gameObject;
        Play.Hit(goods);
        Assert.NotNull(GameObject.Find("GameObjects/" + goods.name + "_piece5"));
        Assert.NotNull(GameObject.Find("GameObjects/BombPrefabs(Clone)"));
        Assert.True(Camera.main.GetComponent<CameraShake>().shake_intensity > 0);
        // The bomb dart's model stays hidden until the throw ends 0.4 s later.
        Assert.False(Play.Dart.transform.Find("model").gameObject.activeSelf);
        Engine.Run(0.4f);
        Assert.Equal(new object[] { 1 }, ends);
        Assert.True(Play.Dart.transform.Find("model").gameObject.activeSelf);

        Play.Throw();
        // Hitting the bomb itself removes it, and the Bomb count drops to 0.
        Play.Hit("bomb(Clone)");
        Engine.Frame();
        Assert.Null(GameObject.Find("bomb(Clone)"));
        Assert.Equal(0, Play.Goods.GetObjectCount("Bomb"));
    }

    [Fact]
    public void ASplitDartSplitsInTwoOnAHitAndACopyThatHitsTheChickenIsDestroyed()
    {
        Play.StartAt(2, 2);
        Play.Begin();
        List<object> failed = Play.Record(GameEvent.GAME_FAILED);
        Play.Throw();
        Play.Hit(Play.Goods.GetObjects("Goods")[0]);
        GameObject copy = GameObject.Find("SplitDarts(Clone)(Clone)");
        // The copy made by the split is a clone of the dart, hence the doubled (Clone), and only
        // the original keeps mainDarts true.
        Assert.False(copy.GetComponent<Dart1>().mainDarts);
        Assert.True(Play.Dart.GetComponent<Dart1>().mainDarts);

        Engine.Touch(copy, GameObject.Find("chicken(Clone)"));
        Engine.Frame();
        // copy == null is used rather than Assert.Null because a destroyed Unity object compares
        // equal to null through the overloaded operator, while the reference itself stays set.
        Assert.True(copy == null);
        // Another object with the copy's name is still there until the two seconds below have
        // passed, and the copy's touch on the chicken does not fail the level.
        Assert.NotNull(GameObject.Find("SplitDarts(Clone)(Clone)"));
        Assert.Empty(failed);
        Engine.Run(2);
        Assert.Null(GameObject.Find("SplitDarts(Clone)(Clone)"));
    }

    [Fact]
    public void TheChickenGrabsADartAtItsFrontAndDiesOfADartAtItsBack()
    {
        Play.StartAt(2);
        Play.Begin();
        List<object> failed = Play.Record(GameEvent.GAME_FAILED);
        Play.Throw();
        GameObject dart = Play.Dart.gameObject;
        Play.Hit("chicken(Clone)");
        Engine.Frame();
        Assert.Single(failed);
        // A hit on the chicken's front fails the level, and the dart is moved under the chicken's
        // Mouth.
        Assert.Equal("Mouth", dart.transform.parent.name);
        Assert.NotNull(GameObject.Find("chicken(Clone)/win"));

        Play.Start(Play.Folder);
        Play.Begin();
        Play.Throw();
        GameObject chicken = GameObject.Find("chicken(Clone)");
        // A hit on the EnemyBack child kills the chicken instead.
        Play.Hit("chicken(Clone)/EnemyBack");
        Engine.Frame();
        Assert.Equal(EnemyManage.EnemyStatus.Die, chicken.GetComponent<Enemy>().status);
        Assert.NotNull(GameObject.Find("GameObjects/featherFX(Clone)"));
        Assert.NotNull(GameObject.Find("GameObjects/chicken(Clone)/lose"));
        GameObject other = GameObject.Instantiate(chicken, chicken.transform.parent);
        Play.Goods.AddGoodsChild(other, false);
        // The two chickens reach the ground 0.1 s apart. After 2.3 s and 2.2 s on it, both are
        // destroyed and the Enemy list is empty.
        chicken.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Ground")));
        Engine.Run(0.1f);
        other.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Ground")));
        Engine.Run(2.2f);
        Assert.True(chicken == null);
        Assert.True(other == null);
        Assert.Empty(Play.Goods.GetObjects("Enemy"));
    }

    [Fact]
    public void AHitKeyFliesOffAndCountsAtMostThreeKeys()
    {
        Play.StartAt(1);
        // Keys start at 2, so taking this key gives 3. The second run starts at 3, and the count
        // does not rise above it.
        Play.Save.keys = 2;
        Play.Begin();
        List<object> keyEnds = Play.Record(GameEvent.KEY_ANIMATION_END);
        Play.Throw();
        Play.Hit("key(Clone)");
        Engine.Frame();
        // A hit key is moved up to GameObjects before it flies off.
        Assert.Equal("GameObjects", GameObject.Find("key(Clone)").transform.parent.name);
        Engine.Run(3);
        Assert.Single(keyEnds);
        Assert.Null(GameObject.Find("key(Clone)"));
        Assert.Equal(3, Play.Save.keys);
        Assert.Equal(2, Play.Save.getKeysLevelID);

        // Resetting getKeysLevelID makes the key appear again after the restart.
        Play.Save.getKeysLevelID = 0;
        Play.Start(Play.Folder);
        Play.Begin();
        Play.Throw();
        Play.Hit("key(Clone)");
        Engine.Run(3);
        Assert.Equal(3, Play.Save.keys);
    }

    [Fact]
    public void RopesSwingAtOnceOrInPairsAtTheirDropTimes()
    {
        Play.StartAt(3);
        Quaternion before = GameObject.Find("rope1001(Clone)").transform.localRotation;
        Engine.Run(0.3f);
        // At level index 3 the rope swings within 0.3 s.
        Assert.NotEqual(before, GameObject.Find("rope1001(Clone)").transform.localRotation);

        Play.StartAt(5);
        // At level index 5 the ropes swing in pairs: none at first, two after 1 s, still two at
        // 2.5 s, and four at 3.1 s.
        Assert.Equal(0, swinging());
        Engine.Run(1);
        Assert.Equal(2, swinging());
        Engine.Run(1.5f);
        Assert.Equal(2, swinging());
        Engine.Run(0.6f);
        Assert.Equal(4, swinging());
        Assert.Null(GameObject.Find("GameObjects/track1/BoxItem/rope1002(Clone)/platform(Clone)/box_platform"));

        Play.StartAt(5);
        Play.Begin();
        Play.Throw();
        foreach (GameObject goods in Play.Goods.GetObjects("Goods")) Play.Hit(goods);
        Engine.Run(0.1f);
        // Retry restarts the rope timings: 1.2 s after it no rope swings, and 0.5 s later two do.
        Play.Click("center/LevelFinishPanel/Retry");
        Engine.Run(1.2f);
        Assert.Equal(0, swinging());
        Engine.Run(0.5f);
        Assert.Equal(2, swinging());
    }

    private static int swinging()
    {
        int count = 0;
        // Counts the enabled Rope on the first child of each track's BoxItem, over four tracks.
        foreach (Rope rope in new[] { "track0", "track1", "track2", "track3" }.Select(t => GameObject.Find("GameObjects/" + t + "/BoxItem").transform.GetChild(0).GetComponent<Rope>()))
            if (rope.enabled) count++;
        return count;
    }

    [Fact]
    public void PlatformsFollowTheirRoutesAndTheRewardLevelRespawnsItsGoods()
    {
        Play.StartAt(2);
        Transform moving = GameObject.Find("GameObjects/track0/BoxItem").transform;
        Vector3 first = moving.localPosition;
        Engine.Run(0.5f);
        Assert.NotEqual(first, moving.localPosition);
        // After 0.5 s the platform on track0 has moved, and it stays within x of -2 to 2.
        Assert.InRange(moving.localPosition.x, -2f, 2f);

        Play.StartAt(4);
        Transform route = GameObject.Find("GameObjects/track0/BoxItem").transform;
        int platforms = route.childCount;
        Engine.Run(0.8f);
        // At the reward level, one more child appears under the route within 0.8 s.
        Assert.Equal(platforms + 1, route.childCount);
        Assert.Equal(20, route.GetChild(0).GetComponent<LineRenderer>().positionCount);
        Assert.Equal(0, Play.Goods.Count);
    }

    [Fact]
    public void TheChickenAndTheBombDoNotHoldBackTheClearedLevel()
    {
        Play.StartAt(3);
        List<object> clear = Play.Record(GameEvent.GOODS_CLEAR);
        // Removing every plain goods is not enough while the key remains. Removing the key then
        // clears the level, with the bomb still counted.
        foreach (GameObject goods in Play.Goods.GetObjects("Goods")) Play.Goods.RemoveGoodsChild(goods, "Goods");
        Engine.Frame();
        Assert.Empty(clear);
        Play.Goods.RemoveGoodsChild(Play.Goods.GetObjects("Keys")[0], "Keys");
        Assert.Equal(1, Play.Goods.GetObjectCount("Bomb"));
        Engine.Frame();
        Assert.Single(clear);
    }
}

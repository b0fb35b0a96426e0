/*
 * Level-complete screen. Show expects the star count and the reward, as ints, in list[0] and
 * list[1]; it pauses the game and lights the stars. Retry clears all goods and restarts through
 * Game.Retry. Next works once per Show: it flies the gold icon to the HUD's gold, and after 1.1
 * seconds either opens TreasurePanel with gotoNextLevel as its callback, when 3 keys are saved, or
 * calls gotoNextLevel directly. gotoNextLevel advances the level, adds the reward and returns to
 * the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏结束界面
/// </summary>
public class LevelFinishPanel : IPanel
{

    Animator _animator;
    Text _text;
    //游戏前的关卡
    int _maxLevel;

    /// <summary>
    /// Reward from Show's list[1], added to saved gold in gotoNextLevel.
    /// </summary>
    int _rewards;

    //下一关按钮点击后的状态
    bool _nextLevelBtnState;

    //金币移动特效
    GoldCollectUI goldCollectUI;
    //金币UI位置
    GameObject _goldTarget;

    GameObject _scrollCircle;
    public override void Init()
    {
        base.Init();

        _animator = gameObject.GetComponent<Animator>();

        _text = transform.Find("Text").GetComponent<Text>();

        _scrollCircle = GameObject.Find("GameRoot/UIRoot/ScrollCircle");

        EventTriggerListener.Get(transform.Find("Retry").gameObject).onClick = go =>
        {
            OnRetry();
        };

        EventTriggerListener.Get(transform.Find("Next").gameObject).onClick = go =>
        {
            OnNextLevelBtnClicked();
        };
        _maxLevel = Manager.Get<ConfigManager>().Get<LevelConfig>().GetLevelCount();

        // These lookups depend on the hierarchy: GoldCollect sits two levels up, and IngamePanel
        // is a sibling of this panel.
        goldCollectUI = transform.parent.parent.Find("GoldCollect").GetComponent<GoldCollectUI>();

        //获取ingamepanel界面中金币图片
        _goldTarget = transform.parent.Find("IngamePanel/Gold").gameObject;
    }

    void Update()
    {
    }

  /// <summary>
  /// LevelFinish UI 界面逻辑
  /// </summary>
  /// <param name="list"></param>
  public override void Show(params object[] list)
    {
        // Re-enabled because OnNextLevelBtnClicked hides the icon while its copy flies.
        this.transform.Find("GoldIcon").GetComponent<Image>().enabled = true;

        // Re-armed on each Show, so each display allows exactly one Next action.
        _nextLevelBtnState = true;
        base.Show(list);

        Manager.Get<Game>().Pause();

        // Both casts unbox, so the arguments must be ints.
        refreshStars((int)list[0]);

        _rewards = (int)list[1];
        _text.text = string.Format("+{0}", _rewards);

        //显示手势的隐藏提示
        Manager.Get<UIManager>().Hide("HandNodePanel");

    }

    private void refreshStars(int stars)
    {
        for (int i = 0; i < 3; i++)
        {
            // Lights Star1 to Star3 for indexes below stars; for example, 2 stars light Star1 and
            // Star2.
            transform.Find(string.Format("Stars/Star{0}/on", i + 1)).gameObject.SetActive(i < stars);
        }

        if (stars == 3)
            _animator.Play("levelFinishFullStarsAnim");
        else
            _animator.Play("levelFinishAnim");
    }

    /// <summary>
    /// 点击Retry按钮重玩本关
    /// </summary>
    public void OnRetry()
    {
        this._scrollCircle.SetActive(true);

        Manager.Get<GoodsManager>().ClearAll();
        Manager.Get<Game>().Retry();
        Hide();
    }

    private void gotoNextLevel()
    {
        this._scrollCircle.SetActive(true);
        UserConfig userData = Manager.Get<ConfigManager>().Get<UserConfig>();
        SaveJson saveJson = userData.GetData();
        //下一关
        saveJson.levelIndex++;
        // The gold is added before GOLD_CHANGED is dispatched, so listeners read the new total.
        saveJson.gold += _rewards;
        Manager.Get<EventSystem>().Dispatch(GameEvent.GOLD_CHANGED, null, false);

        Game game = Manager.Get<Game>();
        UIManager ui = Manager.Get<UIManager>();

        game.End();

        ui.HideAll();
        ui.Show("LobbyPanel");

        if (!saveJson.noAds)
        {
            //每一关结束要计算次数，够5次就播插屏
            int adCount = PlayerPrefs.GetInt("AD_COUNT", 0);
            adCount++;
            PlayerPrefs.SetInt("AD_COUNT", adCount);
            if (adCount >= 5)
            {
                Manager.Get<OpenedSDK>().MyShowFullscreenVideoAd();
                PlayerPrefs.SetInt("AD_COUNT", 0);
                int i = PlayerPrefs.GetInt("level_end_auto_ad", 0);
                i++;
                PlayerPrefs.SetInt("level_end_auto_ad", i);
                var hash = new Dictionary<string, object>();
                hash.Add("count", i.ToString());
                TapDB.onEvent("level_finish_ad_show", hash);
            }
        }
    }

    /// <summary>
    /// 下一关按钮
    /// </summary>
    public void OnNextLevelBtnClicked()
    {
        // Blocks repeated clicks until the next Show re-arms the flag.
        if (!_nextLevelBtnState)
        {
            return;
        }
        _nextLevelBtnState = false;

        goldCollectUI.GoldMove(this.transform.Find("GoldIcon").gameObject, _goldTarget.transform.position, 0.5f, 35);

        this.transform.Find("GoldIcon").GetComponent<Image>().enabled = false;

        // Started by name, so the method must keep the name GoldFly.
        StartCoroutine("GoldFly");
    }

    /// <summary>
    /// 金币执行动画
    /// </summary>
    /// <returns></returns>
    IEnumerator GoldFly()
    {
        yield return new WaitForSeconds(1.1f);

        SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        //如果所有钥匙收集完了，允许开箱子
        if (userData.keys >= 3)
        {
            // This panel hides before TreasurePanel opens; TreasurePanel receives gotoNextLevel to
            // run later.
            Hide();
            System.Action a = gotoNextLevel;
            Manager.Get<UIManager>().Show("TreasurePanel", a);
        }
        else
        {
            gotoNextLevel();
        }

  }

}

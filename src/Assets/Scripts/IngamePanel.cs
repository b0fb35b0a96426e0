/*
 * In-game HUD that reacts to game events through one handler registered in Init, which must run
 * before Show because Show uses the children it caches. Consecutive gold hits show rising
 * appraisal popups, and throws with more than one hit show a combo count. Depending on the level,
 * the panel shows either a timer or a throw-progress bar. Key hits light the key bar and add to
 * the saved key count. When the level ends, stars and a reward rate are graded and passed to
 * LevelFinishPanel. When skill uses run out, a prompt offers a rewarded ad that sets the skill
 * count back to 10.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 游戏状态下的游戏说明界面
/// </summary>
public class IngamePanel : IPanel
{
    /// <summary>
    /// Popups in rising order (good, nice, wanderfull, amazing), indexed by _hits, so each counted
    /// hit in a streak shows the next grade.
    /// </summary>
    List<AppraiseUI> _appraise = new List<AppraiseUI>();
    GameObject _adNode;
    GameObject _scrollCircle;
    Text _skillCountText;
    SaveJson _userData;

    GameObject _timeLbl;
    Text _timeText;
    /// <summary>
    /// _hits and _elapsedTime form the streak timer shared by Update and ShowHit. A hit is counted
    /// only if at least 1 second has passed since the last counted one. The streak resets once more
    /// than 3 seconds pass without a counted hit.
    /// </summary>
    int _hits;
    float _elapsedTime;
    ProgressNodeUI _progressNode;
    Animator _animator;
    AppraiseUI _combo;
    Text _comboText;

    ScrollCircle _drag;

    KeyNodeUI _keyNode;

    //当前关卡的金币个数
    int _goodsCount;
    //击中金币的连击个数
    int _hitCount;
    //命中钥匙
    public bool isHitKeys = false;

    public override void Init()
    {
        base.Init();
        _appraise.Add(transform.Find("good").GetComponent<AppraiseUI>());
        _appraise.Add(transform.Find("nice").GetComponent<AppraiseUI>());
        _appraise.Add(transform.Find("wanderfull").GetComponent<AppraiseUI>());
        _appraise.Add(transform.Find("amazing").GetComponent<AppraiseUI>());

        _combo = transform.Find("combo").GetComponent<AppraiseUI>();
        _comboText = _combo.transform.Find("Text").GetComponent<Text>();

        _animator = GetComponent<Animator>();

        _progressNode = transform.Find("progressNode").GetComponent<ProgressNodeUI>();
        _progressNode.Init();

        _timeLbl = transform.Find("TimeLbl").gameObject;
        _timeText = transform.Find("Time").GetComponent<Text>();

        _keyNode = transform.Find("keyNode").GetComponent<KeyNodeUI>();


        _adNode = transform.Find("AdNode").gameObject;
        _skillCountText = transform.Find("SkillsButton/text").GetComponent<Text>();


        // Cached once here; Show, SkillsBtnClick and onAdEnd read skillCount from this object.
        _userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();


        // Absolute scene path; the skill prompt hides this object and closing the prompt shows it
        // again.
        _scrollCircle = GameObject.Find("GameRoot/UIRoot/ScrollCircle");

        EventTriggerListener.Get(transform.Find("AdNode/Advertise").gameObject).onClick = go =>
        {
            AdCountBtnClick();
        };

        Manager.Get<EventSystem>().AddListener(GameEvent.GOODS_HIT, handleEvent);
        Manager.Get<EventSystem>().AddListener(GameEvent.GAME_FINISHED, handleEvent);
        Manager.Get<EventSystem>().AddListener(GameEvent.GOODS_CLEAR, handleEvent);
        Manager.Get<EventSystem>().AddListener(GameEvent.GAME_START, handleEvent);
        Manager.Get<EventSystem>().AddListener(GameEvent.GAME_RESTART, handleEvent);
        Manager.Get<EventSystem>().AddListener(GameEvent.DART_THROW, handleEvent);
        Manager.Get<EventSystem>().AddListener(GameEvent.DART_THROW_END, handleEvent);
        Manager.Get<EventSystem>().AddListener(GameEvent.KEY_ANIMATION_END, handleEvent);

        // The skill grant can also arrive through this event, not only through the callback given
        // to MyShowRewardAd.
        Manager.Get<EventSystem>().AddListener(GameEvent.REWARD_AD_CLOSE, (evt, data) =>
        {
            onAdEnd();
        });
    }

    void handleEvent(GameEvent evt, object data)
    {
        if (evt == GameEvent.GOODS_HIT)
        {
            // For GOODS_HIT the payload is the name of the hit goods as a string.
            if ((string)data == "Keys")
            {
                isHitKeys = true;
                Manager.Get<GameManager>().SetLevelKeysExists();
            }
            ShowHit();
        }
        else if (evt == GameEvent.GAME_FINISHED)
        {
            LevelFinish();

        }
        else if (evt == GameEvent.GOODS_CLEAR)
        {
            Manager.Get<GoodsManager>().ClearAll();
            // After a key hit, the level is not finished here; isHitKeys stays set until
            // KEY_ANIMATION_END handles the key.
            if (!isHitKeys)
            {
              LevelFinish();
            }
        }
        else if (evt == GameEvent.DART_THROW_END)
        {
            // Every finished throw adds one to the progress count that LevelFinish grades. The
            // payload is that throw's hit count as an int.
            _progressNode.AddCount();
            ShowCombo((int)data);
        }
        else if (evt == GameEvent.GAME_START || evt == GameEvent.GAME_RESTART)
        {
            this.Show();
        }
        else if (evt == GameEvent.DART_THROW_END)
        {
            ShowCombo((int)data);
        }
        else if (evt == GameEvent.KEY_ANIMATION_END)
        {
            SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
            // AddKey is called even when the saved count is capped; KeyNodeUI ignores the call
            // once all its slots are lit.
            _keyNode.AddKey();
            if (isHitKeys)
            {
                // Saved keys are capped at 3, the number LevelFinishPanel checks before opening
                // the treasure.
                if (userData.keys < 3) userData.keys += 1;
                isHitKeys = false;
                //开始清除所有金币
                Manager.Get<GoodsManager>().RemoveGoodsChild(null, string.Empty);

                // Lifetime counter kept in PlayerPrefs, incremented and sent to TapDB as the
                // "count" string.
                int key = PlayerPrefs.GetInt("receive_key", 0);
                key++;
                PlayerPrefs.SetInt("receive_key", key);
                var hash = new Dictionary<string, object>();
                hash.Add("count", key.ToString());
                TapDB.onEvent("receive_key", hash);
            }
        }

    }

    public void OnClick()
    {
        Manager.Get<Game>().dart.Action(Vector3.forward);
    }

    public override void Hide()
    {
        base.Hide();
        // Stopping coroutines and resetting every popup means the next Show starts without
        // leftover appraisal or combo displays.
        StopAllCoroutines();
        foreach (var i in _appraise)
        {
            i.Reset();
        }
        _combo.Reset();
    }

    void Update()
    {
        // The timer text is refreshed every frame only while it is active, which Show enables just
        // for timed levels.
        if (_timeText.gameObject.activeSelf)
        {
            _timeText.text = Utils.DisplayTime(Manager.Get<Game>().Time);
        }
        if (_hits > 0)
        {
            _elapsedTime += Time.deltaTime;
            if (_elapsedTime > 3)
            {
                _hits = 0;
                _elapsedTime = 0;
            }
        }
        else
        {
            // While no streak is running, the value is held at 1 so the first hit passes ShowHit's
            // check at once.
            _elapsedTime = 1;
        }

    }

    public void LevelFinish()
    {
        Debug.Log("~~~~~~~~~~~~~~~~~ LevelFinish ~~~~~~~~~~~~~~~~~~");
        Animator animator = this.transform.GetComponent<Animator>();
        // Restarts the leave animation from its beginning (layer 0, normalized time 0).
        animator.Play("GamePanelLeave", 0, 0);
        if (Manager.Get<GameManager>().level == 0)
        {
            Manager.Get<GameManager>().isReward = false;
            // Level 0 always gives 3 stars and a rate of 100 plus 10 per hit counted by ShowCombo;
            // for example, 4 hits give 140.
            Manager.Get<UIManager>().Show("LevelFinishPanel", 3, 100 + _hitCount * 10);
        }
        else
        {
            // Grades the throw count against the goods count taken in Show. With 5 goods, a count
            // of up to 5 gives 3 stars and 100, 6 to 8 gives 2 stars and 75, and 9 or more gives 1
            // star and 50.
            int count = _progressNode.count;
            int stars = 3;
            int rate = 100;
            if (count <= _goodsCount)
            {
                stars = 3;
                rate = 100;
            }
            else if (count <= _goodsCount + 3)
            {
                stars = 2;
                rate = 75;
            }
            else
            {
                stars = 1;
                rate = 50;
            }
            Manager.Get<UIManager>().Show("LevelFinishPanel", stars, rate);
        }
    }

    public override void Show(params object[] list)
    {
        base.Show(list);

        SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();

        // The key bar is rebuilt from saved data on every Show, so keys earned earlier stay lit.
        _keyNode.Init(userData.keys);
        _adNode.SetActive(false);

        _skillCountText.text = _userData.skillCount.ToString();

        _animator.Play("GamePanelEnter");


        // The goods count taken here is the baseline for star grading in LevelFinish.
        _goodsCount = Manager.Get<GoodsManager>().Count;

        _hitCount = 0;

        // A positive MaxTime marks a timed level, which shows the timer in place of the progress
        // bar.
        if (Manager.Get<Game>().MaxTime > 0)
        {
            _timeText.gameObject.SetActive(true);
            _timeLbl.SetActive(true);
            _progressNode.gameObject.SetActive(false);
        }
        else
        {
            _timeText.gameObject.SetActive(false);
            _timeLbl.SetActive(false);
            _progressNode.gameObject.SetActive(true);
            // The bar's range of goods to goods+3 matches the 3-star and 2-star limits in
            // LevelFinish.
            _progressNode.Reset(_goodsCount, _goodsCount + 3);
            _progressNode.AddCount();//显示投掷1次
        }
    }

    public void ShowHit()
    {
        // Streak limit: after the fourth popup, no more show until Update clears _hits after 3
        // quiet seconds.
        if (_hits < _appraise.Count && _elapsedTime >= 1)
        {
            _appraise[_hits].Show();
            _hits++;
            _elapsedTime = 0;
        }
    }

    public void ShowCombo(int count)
    {
        // Every hit is added before the check, so single hits still raise the level-0 reward even
        // though only throws of 2 or more hits show the combo popup.
        _hitCount += count;
        if (count <= 1) return;

        _combo.Show();
        _comboText.text = count.ToString();
    }

    //技能按钮，次数用完时打开次数提醒界面
    public void SkillsBtnClick()
    {
        // The prompt opens only when no skill uses are left; otherwise the click does nothing
        // here.
        if (_userData.skillCount > 0) return;
        _adNode.SetActive(true);
        _scrollCircle.SetActive(false);
    }

    //关闭次数提醒界面的关闭按钮
    public void AdNodeCloseBtClick()
    {
        _adNode.SetActive(false);
        _scrollCircle.SetActive(true);
    }

    //次数提醒界面的加10次按钮
    public void AdCountBtnClick()
    {
      // The grant runs in onAdEnd once the ad reports completion; the counter below is raised when
      // the ad is requested.
      Manager.Get<OpenedSDK>().MyShowRewardAd( ()=>{
			  onAdEnd();
      });

      int i = PlayerPrefs.GetInt("count_ad_show", 0);
      i++;
      PlayerPrefs.SetInt("count_ad_show", i);
      var hash = new Dictionary<string, object>();
      hash.Add("count", i.ToString());
      TapDB.onEvent("skill_ad_show", hash);
      PlayerPrefs.SetString("Ad_Type", "count_ad");
    }

  private void onAdEnd()
    {
        SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        // The count is set to 10, not increased by 10, whatever was left.
        userData.skillCount = 10;
        _skillCountText.text = _userData.skillCount.ToString();
        // Closing the prompt also shows the scroll circle again.
        AdNodeCloseBtClick();

        int j = PlayerPrefs.GetInt("count_ad_receive", 0);
        j++;
        PlayerPrefs.SetInt("count_ad_receive", j);
        var hash = new Dictionary<string, object>();
        hash.Add("count", j.ToString());
        TapDB.onEvent("skill_add_finish", hash);
    }

}

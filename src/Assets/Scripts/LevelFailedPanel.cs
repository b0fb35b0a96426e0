/*
 * Failure screen shown on GAME_FAILED unless the level-finish panel is already active. Showing it
 * pauses the game and reveals the decline button only after 2 seconds. Rebirth plays a rewarded
 * ad; on completion it resets every enemy, destroys the dart that failed and creates a new one.
 * Declining clears all goods, ends the game and returns to the lobby.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 游戏失败界面
/// </summary>
public class LevelFailedPanel : IPanel
{
    GameObject _rebirth;
    GameObject _retry;

    GameObject _dart;

    public override void Init()
    {
        base.Init();
        _rebirth = transform.Find("Rebirth").gameObject;
        // The "Next" object is the decline button; its label comes from the "noThanks" key.
        _retry = transform.Find("Next").gameObject;

        EventTriggerListener.Get(_retry).onClick = go =>
        {
            OnRetry();
        };

        EventTriggerListener.Get(_rebirth).onClick = go =>
        {
            OnRebirth();
        };

        Manager.Get<EventSystem>().AddListener(GameEvent.GAME_FAILED, handleEvent);

    // Labels are read from the language JSON by key each time Init runs.
    transform.Find("Next/Text").GetComponent<Text>().text = Manager.Get<Language>().GetLanguageJson()["noThanks"].ToString();
    transform.Find("Rebirth/text").GetComponent<Text>().text = Manager.Get<Language>().GetLanguageJson()["rebirth"].ToString();
    transform.Find("Text").GetComponent<Text>().text = Manager.Get<Language>().GetLanguageJson()["retryLabel"].ToString();

  }

  void handleEvent(GameEvent evt, object data)
    {
        IPanel panel = Manager.Get<UIManager>().Get("LevelFinishPanel");
        // For GAME_FAILED the payload is the failed dart, kept so onAdEnd can destroy it.
        _dart = (GameObject)data;

        if (evt == GameEvent.GAME_FAILED && !panel.gameObject.activeInHierarchy)
        {
            this.Show();
        }
    }

    void Update()
    {

    }

    public override void Show(params object[] list)
    {
        base.Show(list);
        Manager.Get<Game>().Pause();
        // Hidden on each Show and enabled again by showRetryBtn after 2 seconds.
        _retry.SetActive(false);

        StartCoroutine(showRetryBtn());

    }

    IEnumerator showRetryBtn()
  {
      yield return new WaitForSeconds(2);
      _retry.SetActive(true);
  }

  public void OnRebirth()
    {
        Manager.Get<OpenedSDK>().MyShowRewardAd(onAdEnd);

        // Counts ad requests; completed rebirths are counted separately in onAdEnd.
        int i = PlayerPrefs.GetInt("rebirth_ad_show", 0);
        i++;
        PlayerPrefs.SetInt("rebirth_ad_show", i);
        var hash = new Dictionary<string, object>();
        hash.Add("count", i.ToString());
        TapDB.onEvent("retry_add_show", hash);
    }

    void onAdEnd()
    {
        Game game = Manager.Get<Game>();

        // The panel hides first, then the board is restored for play to continue.
        Hide();

        List<GameObject> enemies = Manager.Get<GoodsManager>().GetObjects("Enemy");
        foreach (GameObject i in enemies)
        {
            i.GetComponent<Enemy>().Reset();
        }

        // The failed dart is destroyed before createDart, so only the new dart remains in play.
        UnityEngine.Object.Destroy(_dart);

        game.createDart();

        int j = PlayerPrefs.GetInt("rebirth_ad_receive", 0);
        j++;
        PlayerPrefs.SetInt("rebirth_ad_receive", j);
        var hash = new Dictionary<string, object>();
        hash.Add("count", j.ToString());
        TapDB.onEvent("retry_add_finish", hash);
    }

    public void OnRetry()
    {

        Game game = Manager.Get<Game>();
        UIManager ui = Manager.Get<UIManager>();

        Manager.Get<GoodsManager>().ClearAll();
        game.End();

        ui.HideAll();
        ui.Show("LobbyPanel");

    }

}

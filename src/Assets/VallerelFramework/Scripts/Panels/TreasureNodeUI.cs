/*
 * Runs the nine-box key game. Each box tap spends one of the player's saved keys, plays an opening
 * animation and then draws a random reward from a pool of nine: eight gold amounts and the offered
 * shop item. Show resets the boxes, the pool and the local counters for a new round, and taps flow
 * through onOpenTreasureBox into the AnimEnd coroutine, which pays out. When local keys run out,
 * an ad button offers up to two refills of three keys.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class TreasureNodeUI : MonoBehaviour
{

    private List<Transform> _keys = new List<Transform>();
    private List<GameObject> _treasureBox = new List<GameObject>();
    private Image _bestIcon;
    private int _keyCount = 3;
    private int _adCount = 2;
    private Action _cb;
    private Action _keyUpdated;
    private List<int> _rewards = new List<int>();
    private List<bool> _boxState = new List<bool>();
    private GameObject _adBtn;
    private GameObject _nextBtn;
    private ShopJsonObjects _shopItem;
    private GoldCollectUI _goldCollectUI;

    public void Init()
    {
        _bestIcon = transform.Find("top/icon").GetComponent<Image>();
        _adBtn = transform.Find("Advertise").gameObject;
        _nextBtn = transform.Find("Next").gameObject;
        // The gold fly-to component is looked up three levels up the hierarchy, so where this node
        // sits in the panel tree matters.
        _goldCollectUI = transform.parent.parent.parent.Find("GoldCollect").GetComponent<GoldCollectUI>();

        EventTriggerListener.Get(_adBtn).onClick = (GameObject go) =>
        {
            onAdvertise();
        };

        EventTriggerListener.Get(_nextBtn).onClick = (GameObject go) =>
        {
            onNext();
        };

        for (var i = 1; i <= 9; i++)
        {
            var treasureBox = transform.Find(string.Format("treasureBox{0}",i)).gameObject;
            _treasureBox.Add(treasureBox);
            // go is the inner treasureBox child, not the numbered treasureBoxN parent, and
            // onOpenTreasureBox relies on that to find the index.
            EventTriggerListener.Get(treasureBox.transform.Find("treasureBox").gameObject).onClick = (GameObject go) =>
            {
                onOpenTreasureBox(go);
            };
            _boxState.Add(true);//true表示没点开
        }

        for (var i = 1; i <= 3; i++)
        {
            _keys.Add(transform.Find("keyNode/key" + i));
        }
        // Keys are also refilled when the reward ad closes, in addition to the callback handed to
        // the ad call in onAdvertise.
        Manager.Get<EventSystem>().AddListener(GameEvent.REWARD_AD_CLOSE, (GameEvent evt, object data) => {
            onAdEnd();
        });
    }

    private void resetBoxes()
    {
        for (var i = 0; i < 9; i++)
        {
            _treasureBox[i].transform.Find("treasureBox").gameObject.SetActive(true);
        }
    }

    public void Show(Action cb, ShopJsonObjects shopItem)
    {
        for (var i = 0; i < 9; i++)
        {
            _boxState[i] = true;
            var treasureBox = transform.Find(string.Format("treasureBox{0}", i+1)).gameObject;
            treasureBox.transform.Find("reward").gameObject.SetActive(false);
        }
        _cb = cb;
        _shopItem = shopItem;
        _bestIcon.sprite = Resources.Load(_shopItem.icon,typeof(Sprite)) as Sprite;
        // Only the local counters reset here; the saved userData.keys, which gates opening, keeps
        // its value.
        _keyCount = 3;
        _adCount = 2;
        _adBtn.SetActive(false);
        resetBoxes();
        updateRewards();
        updateKeys();
    }

    private void updateRewards()
    {
        _rewards.Clear();
        // There is one entry per box, and the 0 stands for the offered item rather than gold. Each
        // draw removes its entry, so no reward repeats within a round.
        _rewards.Add(50);
        _rewards.Add(50);
        _rewards.Add(100);
        _rewards.Add(100);
        _rewards.Add(200);
        _rewards.Add(200);
        _rewards.Add(500);
        _rewards.Add(500);
        _rewards.Add(0);
    }

    private void updateKeys()
    {
        for (var i = 0; i < 3; i++)
        {
            // Key i is lit when 3 - i <= _keyCount. With 2 keys left, key 0 goes dark and keys 1
            // and 2 stay lit.
            _keys[i].Find("on").gameObject.SetActive(3-i <= _keyCount);
        }
    }

    private void onOpenTreasureBox(GameObject box)
    {
        var userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        Debug.Log("pre keys:" + userData.keys);
        if (userData.keys < 1) return;
        // The parent name treasureBox3 splits on x into treasureBo and 3, which gives index 3 and
        // state slot 2.
        var index = int.Parse(box.transform.parent.name.Split('x')[1]);
        Debug.Log("_boxState[index - 1]:" + _boxState[index - 1]);
        // A box already flagged as opened is ignored, so a second tap doesn't start another draw.
        if (_boxState[index - 1])
        {
            _boxState[index - 1] = false;
        } else
        {
            return;
        }
        Animator anim = box.transform.parent.GetComponent<Animator>();
        anim.Play("tbox_new", 0, 0);
        StartCoroutine(AnimEnd(box, userData));
    }

    IEnumerator AnimEnd(GameObject box, SaveJson userData)
    {
        yield return new WaitForSeconds(.6f);
        // Keys can reach zero during the 0.6 s wait while other boxes finish first. The box is
        // then marked unopened again and nothing is paid.
        if (userData.keys == 0)
        {
            _boxState[_treasureBox.IndexOf(box.transform.parent.gameObject)] = true;
            yield break;
        }
        var idx = UnityEngine.Random.Range(0, _rewards.Count);
        if (_rewards[idx] != 0)
        {
            Transform goldIcon = transform.parent.parent.Find("IngamePanel/Gold");
            _goldCollectUI.GoldMove(box.transform.parent.gameObject, goldIcon.position, 0.4f, 35f);
            box.gameObject.SetActive(false);
            box.transform.parent.Find("reward").gameObject.SetActive(true);
            box.transform.parent.Find("reward/Text").GetComponent<Text>().text = _rewards[idx].ToString();
            userData.gold += _rewards[idx];
        }
        else
        {
            box.gameObject.SetActive(false);
            box.transform.parent.Find("reward").gameObject.SetActive(true);
            box.transform.parent.Find("reward/Text").gameObject.SetActive(false);
            box.transform.parent.Find("reward/halfIcon").gameObject.SetActive(false);
            var bestIcon = box.transform.parent.Find("reward/fullIcon").GetComponent<Image>();
            bestIcon.gameObject.SetActive(true);
            bestIcon.sprite = _bestIcon.sprite;
            if (_shopItem.type == "weapon")
            {
                userData.WeaponAdd(_shopItem.id);
            }
            else if (_shopItem.type == "skin")
            {
                userData.SkinsAdd(_shopItem.id);
            }
            else if (_shopItem.type == "scenes")
            {
                userData.ScenesAdd(_shopItem.id);
            }
        }
        // Both the round counter behind the key icons and the saved keys drop by one per opened
        // box.
        _keyCount--;
        userData.keys--;
        updateKeys();
        if (_keyCount == 0 && _adCount > 0)
        {
            _adBtn.SetActive(true);
        }
        // Removing the drawn entry shrinks the pool, so the next Random.Range draws only from
        // rewards not yet given.
        _rewards.RemoveAt(idx);
        Manager.Get<EventSystem>().Dispatch(GameEvent.GOLD_CHANGED);
        Debug.Log("after keys:" + userData.keys);
    }

    private void onNext()
    {
        gameObject.SetActive(false);
        _cb();
    }

    private void onAdvertise()
    {
        Manager.Get<OpenedSDK>().MyShowRewardAd(() => {
            onAdEnd();
        });
        // Counts reward-ad requests in PlayerPrefs and reports the running count as an analytics
        // event; onAdEnd does the same for finished ads.
        int KeyAdShowCount = PlayerPrefs.GetInt("key_ad_show", 0);
        KeyAdShowCount++;
        PlayerPrefs.SetInt("key_ad_show", KeyAdShowCount);
        Dictionary<string, object> props = new Dictionary<string, object>();
        props.Add("count", KeyAdShowCount.ToString());
        TapDB.onEvent("add_keys_add_show", props);
        PlayerPrefs.SetString("Ad_Type", "key_ad");
    }

    private void onAdEnd()
    {
        var userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        // A finished ad restores three keys in both the save and the local counter, and uses up
        // one of the round's ad refills.
        userData.keys = 3;
        _keyCount = 3;
        _adCount--;
        updateKeys();
        _adBtn.SetActive(false);
        int KeyAdReceived = PlayerPrefs.GetInt("key_ad_receive", 0);
        KeyAdReceived++;
        PlayerPrefs.SetInt("key_ad_receive", KeyAdReceived);
        Dictionary<string, object> props = new Dictionary<string, object>();
        props.Add("count", KeyAdReceived.ToString());
        TapDB.onEvent("add_keys_add_finish", props);
    }
}

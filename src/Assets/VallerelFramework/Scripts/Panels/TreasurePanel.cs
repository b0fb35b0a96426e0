/*
 * Shows the end-of-level treasure offer. Show takes a completion callback, picks a random shop
 * item the player doesn't own and hands it to TreasureNodeUI, starting on the normal node with
 * Collect and a delayed Next. Collect swaps to the box node and starts each box shaking on its own
 * timer. Next, or having nothing to offer, hides the panel and runs the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public class TreasurePanel : IPanel
{
    private GameObject _normalRoot;
    private TreasureNodeUI _treasureRoot;
    private Action _cb;
    private GameObject _nextBtn;
    private Animator _animator;

    public override void Init()
    {
        base.Init();

        _normalRoot = transform.Find("normalNode").gameObject;
        _treasureRoot = transform.Find("treasureNode").GetComponent<TreasureNodeUI>();
        _treasureRoot.Init();
        _nextBtn = transform.Find("normalNode/Next").gameObject;

        EventTriggerListener.Get(_nextBtn).onClick = (GameObject go) => {
            onNext();
        };

        EventTriggerListener.Get(transform.Find("normalNode/Collect").gameObject).onClick = (GameObject go) => {
            onOpen();
        };

        transform.Find("normalNode/Collect/Text").GetComponent<Text>().text = Manager.Get<Language>().GetLanguageJson()["collect"].ToString();
        transform.Find("normalNode/Next/Text").GetComponent<Text>().text = Manager.Get<Language>().GetLanguageJson()["noThanks"].ToString();
    }

    public override void Show(params object[] list)
    {
        base.Show(list);
        // list[0] must be an Action. It runs when the panel finishes, either from here or from
        // TreasureNodeUI's Next.
        _cb = (Action)list[0];
        //随机一个没拥有的道具
        var bestItem = getBestItem();

        if (bestItem == null)
        {
            onNext();//道具全部拥有或无道具
        }
        else
        {
            _treasureRoot.Show(_cb, bestItem);
            _treasureRoot.gameObject.SetActive(false);
            _normalRoot.SetActive(true);
            _nextBtn.SetActive(false);
            // Unity can't start a coroutine on an inactive object, so the delayed Next button is
            // only scheduled while the panel is active.
            if (this.gameObject.activeSelf)
                StartCoroutine(showNextBtn());
        }
    }

    private ShopJsonObjects getBestItem()
    {
        var userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        var items = Manager.Get<ConfigManager>().Get<ShopItem>().GetShopItemData();
        var result = new List<ShopJsonObjects>();

        // Returns early when the owned counts add up to the catalogue size.
        if (items.Count == userData.skins.Count + userData.weapon.Count + userData.scenes.Count)
            return null;
        //合并用户拥有的道具
        List<int> userItems = userData.skins.Concat(userData.weapon).Concat(userData.scenes).ToList();
        // Keeps each catalogue entry whose id is absent from the merged owned ids. For example,
        // ids 1, 2 and 3 with 1 and 3 owned leave only 2.
        foreach (ShopJsonObjects item in items) {
            var has = false;
            foreach (int userItem in userItems) {
                if (item.id == userItem) {
                    has = true;
                    break;
                }
            }
            if (!has) {
                result.Add(item);
            }
        }
        if (result.Count == 0)
            return null;
        //随机获取
        var idx = UnityEngine.Random.Range(0, result.Count);
        return result[idx];
    }

    IEnumerator showNextBtn()
    {
        yield return new WaitForSeconds(2.0f);
        _nextBtn.SetActive(true);
    }

    private void onNext()
    {
        Hide();
        _cb();
    }

    private void onOpen()
    {
        _treasureRoot.gameObject.SetActive(true);
        _normalRoot.SetActive(false);
        boxShake();
    }

    private void boxShake()
    {
        var theOne = UnityEngine.Random.Range(1, 9);
        GameObject treasureNode = transform.Find("treasureNode").gameObject;
        for (var i = 1; i <= 9; i++)
        {
            // Range(30, 70) on ints gives 30 to 69, so each box waits between 3.0 and 6.9 seconds
            // and the shakes are staggered.
            double wait_seconds = .1 * UnityEngine.Random.Range(30, 70);
            var treasureBox = treasureNode.transform.Find(string.Format("treasureBox{0}",i)).gameObject;            
            StartCoroutine(BoxShakeInterval(wait_seconds, treasureBox, 0));
        }
    }

    IEnumerator BoxShakeInterval(double wait_seconds, GameObject box, int count)
    {        
        while (true)
        {
           // Stops once the box's reward marker is showing, which happens after the box has been
           // opened.
           if(box.transform.Find("reward").gameObject.activeInHierarchy)
            {
                yield break;
            }
           else if(count == 0)
            {
                // The first pass halves the interval and waits half of that. A 4.0 s draw waits
                // 1.0 s, then shakes every 2.0 s.
                wait_seconds = wait_seconds/2;
                yield return new WaitForSeconds((float)(wait_seconds)/2.0f);
            } 
            else
            {
                yield return new WaitForSeconds((float)(wait_seconds));
            }
            box.GetComponent<Animator>().Play("tbox_1",0,0);
            count++;
        }
    }
}

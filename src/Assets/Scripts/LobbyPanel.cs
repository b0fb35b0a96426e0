/*
 * Init finds the gold label and the level nodes, wires the Start, Shop and Setting buttons, and
 * adds a GOLD_CHANGED listener. Init must therefore run before Show. Show refreshes the gold and
 * fills the nodes with the page of levels that holds the current one. It then asks Game to load
 * that level behind the panel. If every level is done, Show hides the lobby and opens
 * ResetLevelPanel instead. Start hides the lobby, dispatches GAME_START, and opens the tutorial or
 * chicken hint panels as the level needs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大厅：金币、关卡节点，背后加载当前关卡
/// </summary>
public class LobbyPanel : IPanel
{
    Text _goldText;
    List<LevelNodeUI> _levelNodes = new List<LevelNodeUI>();

    public override void Init()
    {
        base.Init();
        _goldText = transform.Find("Gold/Text").GetComponent<Text>();

        // Every child of levels is expected to carry a LevelNodeUI, and the child count sets the
        // page size used in Show.
        Transform levels = transform.Find("levels");
        for (int i = 0; i < levels.childCount; i++)
        {
            LevelNodeUI node = levels.GetChild(i).GetComponent<LevelNodeUI>();
            node.Init();
            _levelNodes.Add(node);
        }

        EventTriggerListener.Get(transform.Find("Start").gameObject).onClick = (GameObject go) =>
        {
            onStart();
        };
        EventTriggerListener.Get(transform.Find("Shop").gameObject).onClick = (GameObject go) =>
        {
            Manager.Get<UIManager>().Show("ShopPanel");
        };
        EventTriggerListener.Get(transform.Find("Setting").gameObject).onClick = (GameObject go) =>
        {
            Manager.Get<UIManager>().Show("SettingPanel");
        };

        // The listener reads the saved gold again instead of using the event data, so any
        // GOLD_CHANGED refreshes the label.
        Manager.Get<EventSystem>().AddListener(GameEvent.GOLD_CHANGED, (evt, data) =>
        {
            _goldText.text = Manager.Get<ConfigManager>().Get<UserConfig>().GetData().gold.ToString();
        });
    }

    public override void Show(params object[] list)
    {
        base.Show(list);
        SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        LevelConfig config = Manager.Get<ConfigManager>().Get<LevelConfig>();
        _goldText.text = userData.gold.ToString();

        //  所有关卡已完成
        if (userData.levelIndex >= config.GetLevelCount())
        {
            Hide();
            Manager.Get<UIManager>().Show("ResetLevelPanel");
            return;
        }

        // Pages are as wide as the node count. With 5 nodes and levelIndex 7, first is 5, so the
        // nodes show levels 6 to 10 and the one at index 7 is marked current. This needs at least
        // one node.
        int first = userData.levelIndex - userData.levelIndex % _levelNodes.Count;
        for (int i = 0; i < _levelNodes.Count; i++)
        {
            int index = first + i;
            // Nodes past the last level are hidden. For example, with 12 levels, 5 nodes and first
            // 10, only two nodes stay visible.
            _levelNodes[i].gameObject.SetActive(index < config.GetLevelCount());
            if (index < config.GetLevelCount())
            {
                _levelNodes[i].SetLevel(index + 1, config.GetLevel(index));
                _levelNodes[i].SetDone(index < userData.levelIndex);
                _levelNodes[i].transform.Find("Current").gameObject.SetActive(index == userData.levelIndex);
            }
        }

        // The current level is loaded while the lobby is still showing.
        Manager.Get<Game>().LoadLevel(userData.levelIndex);
    }

    private void onStart()
    {
        int levelIndex = Manager.Get<ConfigManager>().Get<UserConfig>().GetData().levelIndex;
        // level is the value LevelConfig gives for levelIndex, and it is this value, not the
        // index, that LevelInfo is asked about below.
        int level = Manager.Get<ConfigManager>().Get<LevelConfig>().GetLevel(levelIndex);
        UIManager ui = Manager.Get<UIManager>();

        Hide();
        Manager.Get<EventSystem>().Dispatch(GameEvent.GAME_START);

        //  第一关显示教程
        if (levelIndex == 0)
        {
            // The tutorial and the chicken hint are separate checks, so the first level can open
            // both.
            ui.Show("TutorialPanel");
            ui.Show("HandNodePanel");
        }

        //  有小鸡的关卡显示提示
        if (Manager.Get<ConfigManager>().Get<LevelInfo>().GetIsHaveGoodsType(ItemType.Chicken, level))
        {
            ui.Show("ChickenHintPanel");
        }
    }
}

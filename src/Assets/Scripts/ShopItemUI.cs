/*
 * Drives one shop cell. Init finds the cell's child objects and wires its buy and use buttons, and
 * it must run before Set, which shows an item or hides the cell for null. Ownership is read from
 * the saved list that matches the item type. It decides whether the price and buy button, the use
 * button, or the in-use marker are visible. Buying spends gold, records the id, dispatches
 * GOLD_CHANGED and goes straight on to use. Using stores the choice in the save, applies it to the
 * dart, its skin or the scene, and dispatches SHOP_USE.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店格子：图标和价格，购买或使用
/// </summary>
public class ShopItemUI : MonoBehaviour
{
    ShopJsonObjects _item;
    Image _icon;
    Text _price;
    GameObject _buyBtn;
    GameObject _useBtn;
    GameObject _using;

    public void Init()
    {
        _icon = transform.Find("icon").GetComponent<Image>();
        _price = transform.Find("price").GetComponent<Text>();
        _buyBtn = transform.Find("buyBtn").gameObject;
        _useBtn = transform.Find("useBtn").gameObject;
        _using = transform.Find("using").gameObject;

        EventTriggerListener.Get(_buyBtn).onClick = (GameObject go) =>
        {
            onBuy();
        };
        EventTriggerListener.Get(_useBtn).onClick = (GameObject go) =>
        {
            onUse();
        };
    }

    public void Set(ShopJsonObjects item, bool isUsing)
    {
        _item = item;
        gameObject.SetActive(item != null);
        if (item == null)
        {
            return;
        }

        bool owned = getOwnedItems().Contains(item.id);
        _icon.sprite = Resources.Load(item.icon, typeof(Sprite)) as Sprite;
        _price.text = item.price.ToString();
        // An item not owned shows its price and the buy button. An owned item shows the use button
        // unless it is in use, in which case only the using marker shows.
        _price.gameObject.SetActive(!owned);
        _buyBtn.SetActive(!owned);
        _useBtn.SetActive(owned && !isUsing);
        _using.SetActive(isUsing);
    }

    private List<int> getOwnedItems()
    {
        SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        if (_item.type == "weapon")
        {
            return userData.weapon;
        }
        else if (_item.type == "skin")
        {
            return userData.skins;
        }
        // Any type other than weapon or skin is looked up in the scenes list.
        return userData.scenes;
    }

    private void onBuy()
    {
        SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        // Too little gold leaves everything as it was: with 250 gold, a 300 item is not bought.
        if (userData.gold < _item.price)
        {
            return;
        }

        userData.gold -= _item.price;
        if (_item.type == "weapon")
        {
            userData.WeaponAdd(_item.id);
        }
        else if (_item.type == "skin")
        {
            userData.SkinsAdd(_item.id);
        }
        else if (_item.type == "scenes")
        {
            userData.ScenesAdd(_item.id);
        }
        Manager.Get<EventSystem>().Dispatch(GameEvent.GOLD_CHANGED);
        onUse();
    }

    private void onUse()
    {
        SaveJson userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        if (_item.type == "weapon")
        {
            userData.usingWeapon = _item.id;
            Manager.Get<Game>().createDart();
        }
        else if (_item.type == "skin")
        {
            userData.usingSkin = _item.id;
            Manager.Get<Game>().ChangeSkinTexture(_item.texture);
        }
        else if (_item.type == "scenes")
        {
            userData.usingScenes = _item.id;
            UIManager ui = Manager.Get<UIManager>();
            ui.Show("LoadingPanel");
            // The scene item's id is turned into a build index before LoadingPanel loads it.
            ui.Get("LoadingPanel").GetComponent<LoadingPanel>().CreateScene(Main.GetSceneBuildIndex(_item.id));
        }
        Manager.Get<EventSystem>().Dispatch(GameEvent.SHOP_USE);
    }
}

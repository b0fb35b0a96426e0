/*
 * Drives the shop screen: a grid of six item slots paged over the catalogue entries of the
 * selected category (weapon, skin or scenes). Init loads the catalogue and the user save, wires
 * the buttons and selects the first tab, which filters the catalogue into shopItem and resets
 * paging. It then builds the six slot views and localises the labels. showPage fills the slots for
 * the current page and marks the item in use; it reruns on paging, tab changes, Show and the
 * SHOP_USE event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class ShopPanel : IPanel
{
    private Animator _animator;
    private Vector2 _startPos = new Vector3(-256, 0, 0);
    private Transform _frame;
    private int _page;
    private int _maxPage;
    private string type = "weapon";
    private SaveJson _userData;
    private GameObject _leftBtn;
    private GameObject _rightBtn;
    private GameObject _btnType;
    private GameObject _weaponBtn;
    private GameObject _skinBtn;
    private GameObject _scenesBtn;

    private List<ShopItemUI> _itemViews = new List<ShopItemUI>();
    private List<ShopJsonObjects> shopData = new List<ShopJsonObjects>();
    private List<ShopJsonObjects> shopItem = new List<ShopJsonObjects>();
    private List<GameObject> _btnTypeObjs = new List<GameObject>();
    private List<GameObject> _frameObj = new List<GameObject>();

    public override void Init()
    {
        base.Init();

        // Loaded before SetBtnInteractable below, because selecting a tab filters this list into
        // shopItem.
        shopData = Manager.Get<ConfigManager>().Get<ShopItem>().GetShopItemData();
        _animator = gameObject.GetComponent<Animator>();
        _leftBtn = transform.Find("left").gameObject;
        _rightBtn = transform.Find("right").gameObject;
        _btnType = transform.Find("Btn_Type").gameObject;
        _weaponBtn = _btnType.transform.Find("weapon").gameObject;
        _skinBtn = _btnType.transform.Find("skin").gameObject;
        _scenesBtn = _btnType.transform.Find("scenes").gameObject;

        for (int i = 0; i < _btnType.transform.childCount; i++)
        {
            _btnTypeObjs.Add(_btnType.transform.GetChild(i).gameObject);
        }
        // Selecting the first child tab runs SetShopType, so shopItem and _maxPage are set before
        // any page is shown.
        SetBtnInteractable(_btnTypeObjs[0]);
        _frame = transform.Find("frame");

        EventTriggerListener.Get(_leftBtn).onClick = (GameObject go) =>
        {
            onLeft();
        };

        EventTriggerListener.Get(_rightBtn).onClick = (GameObject go) =>
        {
            onRight();
        };

        EventTriggerListener.Get(_weaponBtn).onClick = (GameObject go) =>
        {
            onWeaponType();
        };
        EventTriggerListener.Get(_skinBtn).onClick = (GameObject go) =>
        {
            onSkinType();
        };
        EventTriggerListener.Get(_scenesBtn).onClick = (GameObject go) =>
        {
            onScenesType();
        };

        EventTriggerListener.Get(transform.Find("Back").gameObject).onClick = (GameObject go) =>
        {
            onBack();
        };

        _userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        createShopItems();
        initShop();
        SetShopLanguage();
        Manager.Get<EventSystem>().AddListener(GameEvent.SHOP_USE, handleEvent);
    }

    private void showPage(int page)
    {
        // Page p covers shopItem indices 6p to 6p+5, and slots past the end get null. Example:
        // page 1 with 8 items fills slots for indices 6 and 7 and clears the other four.
        int startIndex = 6 * page;
        for (int i = 0; i < 6; i++)
        {
            int idx = startIndex + i;
            ShopJsonObjects wi = (idx < shopItem.Count) ? shopItem[idx] : null;
            if (type == "weapon")
            {
                _itemViews[i].Set(wi, idx == _userData.usingWeapon);
            }
            else if (type == "skin")
            {
                // The skin in use is compared after subtracting (usingWeapon + 1) * 100. For
                // example, usingWeapon 2 and usingSkin 305 mark idx 5.
                _itemViews[i].Set(wi, idx == _userData.usingSkin - (_userData.usingWeapon + 1) * 100);
            }
            else if(type == "scenes")
            {
                _itemViews[i].Set(wi, idx == _userData.usingScenes - 1000);
            }
        }
        checkBtnStatus();
    }

    private void createShopItems()
    {
        // Gives the last zero-based page. 7 items give ceil(7/6) - 1 = 1, and an empty list is
        // clamped to 0 so paging stays on page 0.
        _maxPage = Mathf.Max(0, Mathf.CeilToInt(shopItem.Count / 6f) - 1);
    }

    private void initShop()
    {
        // Lays out two rows of three in the frame's local space. x is -330, 0 and 330, y is -250
        // and then -650, and the slots are named 0 to 5.
        float spacingX = -330f;
        float spacingY = -250f;
        Vector3 itemScale = new Vector3(0.9f, 0.9f, 0.9f);
        GameObject obj = Resources.Load("Prefabs/item") as GameObject;
        int item_count = 6;
        for (int i = 0; i < item_count; ++i)
        {
            int row = Mathf.FloorToInt(i / 3);
            int col = i % 3;

            GameObject item = Instantiate(obj);
            item.name = i.ToString();
            item.transform.localScale = itemScale;
            item.transform.SetParent(_frame);
            item.transform.localPosition = new Vector3(spacingX + (330 * col), spacingY - (400 * row), 0);

            ShopItemUI iw = item.GetComponent<ShopItemUI>();
            iw.Init();

            _frameObj.Add(item);
            _itemViews.Add(iw);
        }
    }

    /// <summary>
    /// Redraws the current page so the in-use marker follows the changed user data.
    /// </summary>
    private void handleEvent(GameEvent evt, object data)
    {
        if (evt == GameEvent.SHOP_BUY || evt == GameEvent.SHOP_USE)
        {
            showPage(_page);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Show(params object[] list)
    {
        base.Show(list);
        showPage(_page);
    }

    private void onBack()
    {
        this.Hide();
    }

    private void checkBtnStatus()
    {
        // Each arrow hides at its end of the range, so with a single page both are hidden.
        _leftBtn.SetActive(_page!=0);
        _rightBtn.SetActive(_page!= _maxPage);
    }

    private void onLeft()
    {
        if(_page > 0)
        {
            _page--;
        }
        showPage(_page);
    }

    private void onRight()
    {
        if(_page < _maxPage)
        {
            _page++;
        }
        showPage(_page);
    }

    private void onWeaponType()
    {
        SetBtnInteractable(_weaponBtn);
        // type takes the button's object name, which matches the category strings that showPage
        // and SetShopType compare against.
        type = _weaponBtn.name;
        showPage(_page);
    }

    private void onSkinType()
    {
        SetBtnInteractable(_skinBtn);
        type = _skinBtn.name;
        showPage(_page);
    }

    private void onScenesType()
    {
        SetBtnInteractable(_scenesBtn);
        type = _scenesBtn.name;
        showPage(_page);
    }

    /// <summary>
    /// 设置选择按钮
    /// </summary>
    private void SetBtnInteractable(GameObject btn)
    {
        // Disables the chosen tab's Button and shows its select marker, re-enables the other tabs,
        // and reloads the catalogue for the chosen category by its name.
        for (int i = 0; i < _btnTypeObjs.Count; i++)
        {
            if (_btnTypeObjs[i].name == btn.name)
            {
                _btnTypeObjs[i].GetComponent<Button>().enabled = false;
                _btnTypeObjs[i].transform.Find("select").gameObject.SetActive(true);
                SetShopType(_btnTypeObjs[i].name);
            }
            else
            {
                _btnTypeObjs[i].GetComponent<Button>().enabled = true;
                _btnTypeObjs[i].transform.Find("select").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 设置商店类型数据
    /// </summary>
    /// <param name="type"></param>
    private void SetShopType( string type)
    {
        // shopItem is replaced by a new list, then the page resets to 0 and _maxPage is
        // recomputed, so switching tabs always starts on the first page.
        shopItem = new List<ShopJsonObjects>();
        for (int i = 0; i < shopData.Count; i++)
        {
            if (shopData[i].type == type)
            {
                shopItem.Add(shopData[i]);
            }
        }

        if (type == "skin")
        {
            // Skins are narrowed further to the darts_type of the current weapon.
            SetInitSkin(shopItem);
        }
        _page = 0;
        createShopItems();
    }

    private void SetInitSkin(List<ShopJsonObjects> data)
    {
        SaveJson user = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        string type = string.Empty;
        //判断当前武器的类型
        for (int i = 0; i < shopData.Count; i++)
        {
            // The filter key is the darts_type of the catalogue entry whose id equals the weapon
            // in use.
            if (shopData[i].id == user.usingWeapon)
            {
                type = shopData[i].darts_type;
                break;
            }
        }

        //筛选当前武器类型的皮肤
        for (int i = 0; i < data.Count; i++)
        {
            if (type != data[i].darts_type)
            {
                // Removes in place from the list passed in, which is shopItem. Stepping i back
                // keeps the element shifted into slot i from being skipped.
                data.Remove(data[i]);
                i--;
            }
        }
    }

    /// <summary>
    /// 根据语言显示商店
    /// </summary>
    private void SetShopLanguage()
    {
        JsonData data = Manager.Get<Language>().GetLanguageJson();
        for (int i = 0; i < _btnTypeObjs.Count; i++)
        {
            Text btnText = _btnTypeObjs[i].transform.Find("Text").GetComponent<Text>();
            // The weapon tab reads the dart language key, and the other tabs use their own object
            // name as the key.
            if(_btnTypeObjs[i].name == "weapon")
            {
                btnText.text = data["dart"].ToString();
            }
            else
            {
                btnText.text = data[_btnTypeObjs[i].name].ToString();
            }
        }

        // Each of the six slots gets localised buy and use labels.
        for (int i = 0; i < _frameObj.Count; i++)
        {
            Text buyBtnText = _frameObj[i].transform.Find("buyBtn").Find("Text").GetComponent<Text>();
            Text useBtnText = _frameObj[i].transform.Find("useBtn").Find("Text").GetComponent<Text>();
            buyBtnText.text = data["buy"].ToString();
            useBtnText.text = data["use"].ToString();
        }
    }
}

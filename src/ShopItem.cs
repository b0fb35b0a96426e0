/*
 * Load parses Json/ShopItem into a list of ShopJsonObjects matched by property name, with id,
 * type, dart type, paths and price. GetShopItemData returns that list as it is.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ShopJsonObjects
{
    public int id { get; set; }
    public string type { get; set; }
    public string darts_type { get; set; }
    public string prefab_path { get; set; }
    public string texture { get; set; }
    public string icon { get; set; }
    public int price { get; set; }
}

/// <summary>
/// 商店道具表：武器在前，id 即 usingWeapon 的下标
/// </summary>
public class ShopItem : IConfig
{
    private List<ShopJsonObjects> shopData;

    public void Load()
    {
        shopData = JsonMapper.ToObject<List<ShopJsonObjects>>(Resources.Load<TextAsset>("Json/ShopItem").text);
    }

    public List<ShopJsonObjects> GetShopItemData()
    {
        return shopData;
    }
}

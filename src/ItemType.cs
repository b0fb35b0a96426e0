/// <summary>
/// 物品ID，与 Json/GoodsInfo 一致；1..100 为飞镖能穿过的物品
/// </summary>
public enum ItemType
{
    Apple = 1,
    Watermelon = 2,
    Cake = 3,
    Chicken = 101,
    Bomb = 102,
    Key = 333,
}

/*
 * Show activates the panel object and Hide deactivates it. Init does nothing and Show ignores its
 * arguments.
 */
using UnityEngine;

/// <summary>
/// 界面基类，显示和隐藏即激活和关闭界面对象
/// </summary>
public class IPanel : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Show(params object[] list)
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}

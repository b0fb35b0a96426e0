/*
 * Calls GameManager.ResetLevel when the Reset button is clicked.
 */
using UnityEngine;

/// <summary>
/// 所有关卡完成后，重新开始关卡
/// </summary>
public class ResetLevelPanel : IPanel
{
    public override void Init()
    {
        base.Init();
        EventTriggerListener.Get(transform.Find("Reset").gameObject).onClick = (GameObject go) =>
        {
            Manager.Get<GameManager>().ResetLevel();
        };
    }
}

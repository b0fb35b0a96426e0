/*
 * Tutorial overlay that deactivates itself when its background is tapped.
 */
using UnityEngine;

public class TutorialPanel : IPanel
{
    public override void Init()
    {
        base.Init();
        EventTriggerListener.Get(transform.Find("bg").gameObject).onClick = (GameObject go) => {
            gameObject.SetActive(false);
        };
    }
}

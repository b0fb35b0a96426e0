/*
 * Shows this object for showTime seconds and then hides it. Calling Show again while it is visible
 * restarts the timer. Reset hides it at once and cancels the pending hide.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 评价文字：显示一会儿后隐藏
/// </summary>
public class AppraiseUI : MonoBehaviour
{
    public float showTime = 1f;

    public void Show()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(hide());
    }

    public void Reset()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    IEnumerator hide()
    {
        yield return new WaitForSeconds(showTime);
        gameObject.SetActive(false);
    }
}

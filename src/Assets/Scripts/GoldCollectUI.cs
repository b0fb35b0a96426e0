/*
 * Creates (int)count UI images under this transform at the position of from. Each one slides in a
 * straight line to the point to over time seconds and is destroyed when it arrives.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币飞行特效
/// </summary>
public class GoldCollectUI : MonoBehaviour
{
    public void GoldMove(GameObject from, Vector3 to, float time, float count)
    {
        for (int i = 0; i < (int)count; i++)
        {
            GameObject gold = new GameObject("gold" + i);
            gold.AddComponent<Image>();
            gold.transform.SetParent(transform);
            gold.transform.position = from.transform.position;
            StartCoroutine(move(gold, to, time));
        }
    }

    IEnumerator move(GameObject gold, Vector3 to, float time)
    {
        Vector3 from = gold.transform.position;
        float elapsed = 0;
        while (elapsed < time)
        {
            elapsed += Time.deltaTime;
            // On the last frame elapsed/time can pass 1, and Lerp clamps it, so the coin ends
            // exactly at to.
            gold.transform.position = Vector3.Lerp(from, to, elapsed / time);
            yield return null;
        }
        Destroy(gold);
    }
}

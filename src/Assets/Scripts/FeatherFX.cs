/*
 * Destroys its own object five seconds after starting, so the feather effect shows that long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FeatherFX : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        yield return new WaitForSeconds(5f);
        GameObject.Destroy(this.gameObject);
    }
}

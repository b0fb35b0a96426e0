/*
 * A throw pushes the dart along dir and moves it each frame by its rigidbody velocity while ismove
 * is set. When flyTime runs out, throwEnd puts it back at its start pose and dispatches
 * DART_THROW_END with this throw's hitCount. GetIEnumerFunction ends the throw early, after
 * resetTime instead.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 飞镖：投掷后飞行一段时间，结束时回到起点并发送 DART_THROW_END（本次命中数）
/// </summary>
public class Dart1 : IDart
{
    //  是否是初始飞镖（分裂出的飞镖为 false）
    public bool mainDarts = true;
    //  飞行时间
    public float flyTime = 0.6f;
    //  命中后重新开始的等待时间
    public float resetTime = 0.3f;

    public override bool Action(Vector3 dir)
    {
        // When the base Action refuses the throw, nothing here is reset, played or pushed.
        if (!base.Action(dir))
        {
            return false;
        }

        ismove = true;
        objDirection = true;
        hitCount = 0;
        _soundManager.PlayAudioSound(_audioSource, throwAudio);
        rig.AddForce(dir.normalized * force);
        StartCoroutine(throwEnd(flyTime));
        return true;
    }

    new void Update()
    {
        base.Update();
        if (ismove)
        {
            transform.position += rig.velocity * Time.deltaTime;
        }
    }

    /// <summary>
    /// 飞镖回到起点
    /// </summary>
    public void InitDartsPos()
    {
        rig.velocity = Vector3.zero;
        transform.position = _defaultPosition;
        _model.transform.rotation = _defaultRotation;
    }

    /// <summary>
    /// 结束本次投掷
    /// </summary>
    public void GetIEnumerFunction()
    {
        // Stopping all coroutines cancels the flight-end that Action started, so the throw ends
        // only once, resetTime after this call.
        StopAllCoroutines();
        StartCoroutine(throwEnd(resetTime));
    }

    private IEnumerator throwEnd(float time)
    {
        yield return new WaitForSeconds(time);
        InitDartsPos();
        _model.SetActive(true);
        ismove = false;
        objDirection = false;
        Manager.Get<EventSystem>().Dispatch(GameEvent.DART_THROW_END, hitCount, false);
    }
}

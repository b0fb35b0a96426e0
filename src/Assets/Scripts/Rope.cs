/*
 * Swings the object about local z like a pendulum. The amplitude is the z angle of its starting
 * rotation, and the angular speed is sqrt(9.8/length).
 */
using UnityEngine;

/// <summary>
/// 绳子：启用后从初始角度开始像单摆一样摆动
/// </summary>
public class Rope : MonoBehaviour
{
    public float length = 3f;
    private float _startAngle;
    private float _time;

    void Start()
    {
        Quaternion rotation = transform.localRotation;
        _startAngle = Mathf.Atan2(rotation.z, rotation.w) * 2 * Mathf.Rad2Deg;
    }

    void Update()
    {
        _time += Time.deltaTime;
        // With length 3, one full swing takes about 3.5 seconds.
        float angle = _startAngle * Mathf.Cos(Mathf.Sqrt(9.8f / length) * _time);
        transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
    }
}

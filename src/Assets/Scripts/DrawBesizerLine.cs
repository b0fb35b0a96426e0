/*
 * Progress is a distance that grows by speed each second and is divided by _length to give the
 * curve parameter. The point comes from de Casteljau evaluation over basePoint, so the inner
 * points pull the curve but in general are not on it. Start works out _length, and only when
 * rewardLevel is 0 it samples 20 points into the LineRenderer.
 */
using UnityEngine;

/// <summary>
/// 沿经过 basePoint 的贝塞尔曲线移动，isRotating 时绕圈，否则往返；奖励关的 LineRenderer 保存路径
/// </summary>
public class DrawBesizerLine : MonoBehaviour
{
    public int speed;
    public bool isRotating;
    public Vector3[] basePoint;
    public int rewardLevel = -1;
    private float _distance;
    private float _length;

    void Start()
    {
        _length = 0;
        // _length is the sum of the straight distances between consecutive control points, not the
        // arc length of the curve.
        for (int i = 1; i < basePoint.Length; i++)
        {
            _length += (basePoint[i] - basePoint[i - 1]).magnitude;
        }

        if (rewardLevel == 0)
        {
            Vector3[] line = new Vector3[20];
            for (int i = 0; i < line.Length; i++)
            {
                // Dividing by 19 spreads the 20 samples from t=0 to t=1, with both ends included.
                line[i] = getPoint(i / (line.Length - 1f));
            }
            LineRenderer lr = GetComponent<LineRenderer>();
            lr.positionCount = line.Length;
            lr.SetPositions(line);
        }
    }

    void Update()
    {
        _distance += speed * Time.deltaTime;
        // With _length 10 and _distance 13, Repeat gives 3 because the loop restarts, while
        // PingPong gives 7 because the object is on its way back.
        float t = isRotating ? Mathf.Repeat(_distance, _length) : Mathf.PingPong(_distance, _length);
        transform.localPosition = getPoint(t / _length);
    }

    /// <summary>
    /// 曲线上 t (0..1) 处的点，绕圈时回到起点
    /// </summary>
    private Vector3 getPoint(float t)
    {
        // When looping, a copy of basePoint[0] is added at the end, so t=1 lands back on the
        // start.
        int count = isRotating ? basePoint.Length + 1 : basePoint.Length;
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            points[i] = basePoint[i % basePoint.Length];
        }

        // Each pass blends neighbouring points by t and keeps one point fewer. After the last pass
        // points[0] holds the result, so with A, B, C and t=0.5 it is A/4+B/2+C/4.
        for (int n = count - 1; n > 0; n--)
        {
            for (int i = 0; i < n; i++)
            {
                points[i] = points[i] + (points[i + 1] - points[i]) * t;
            }
        }
        return points[0];
    }
}

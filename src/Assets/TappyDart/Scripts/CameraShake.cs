/*
 * Jitters the attached transform's position and rotation around a saved pose each frame while
 * shake_intensity is positive. The intensity drops by shake_decay per frame, and the transform
 * snaps back to the saved pose when it reaches zero. Shake starts a run at 0.1 intensity with 0.01
 * decay, which lasts about ten frames.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

    private Vector3 originPosition;
    private Quaternion originRotation;
    public float shake_decay;
    public float shake_intensity;

    void Update()
    {
        if (shake_intensity > 0)
        {
            transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
            // Each quaternion component is offset by up to ±0.2 × intensity, which is at most
            // ±0.02 at the start of a shake.
            transform.rotation = new Quaternion(
                    originRotation.x + Random.Range(-shake_intensity, shake_intensity) * 0.2f,
                    originRotation.y + Random.Range(-shake_intensity, shake_intensity) * 0.2f,
                    originRotation.z + Random.Range(-shake_intensity, shake_intensity) * 0.2f,
                    originRotation.w + Random.Range(-shake_intensity, shake_intensity) * 0.2f);
            shake_intensity -= shake_decay;
            if (shake_intensity <= 0)
            {
                transform.position = originPosition;
                transform.rotation = originRotation;
            }
        }
    }

    public void Shake()
    {
        // A call during a shake is ignored, so the saved pose is never taken from a jittered
        // position.
        if (shake_intensity > 0)
        {
            return;
        }
        originPosition = transform.position;
        originRotation = transform.rotation;
        shake_intensity = .1f;
        shake_decay = 0.01f;
    }
}

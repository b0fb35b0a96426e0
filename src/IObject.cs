/*
 * Caches the Rigidbody on Awake and pushes it along its local down axis with force 10 on every
 * physics step.
 */
using UnityEngine;

public class IObject :MonoBehaviour
{
    protected Rigidbody rig;
    public string TYPE;
    private void Awake()
    {
        rig = GetComponent<Rigidbody>();
        // FreezeAll without the three rotation flags is FreezePosition, and its complement keeps
        // rotation frozen and position free.
        rig.constraints = ~(RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezeRotationY ^ RigidbodyConstraints.FreezeRotationX ^ RigidbodyConstraints.FreezeRotationZ);
    }

    void FixedUpdate()
    {
        rig.AddForce(-transform.up * 10);
    }
}

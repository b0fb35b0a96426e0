/*
 * Runs a goods item in the scene. Darts that enter its trigger are passed to the matching DartsHit
 * handler according to their DARTS_TYPE. The item leaves play either when its contact with a Box
 * or Ground object ends or when RigForce knocks it away; both paths detach it to the game root,
 * destroy it four seconds later and unregister it from GoodsManager and Game.
 */
using UnityEngine;

public class Goods : IObject
{
    private GameObject go;

    public bool ismove;
    public bool isAlive = true;

    private bool _constraint = true;
    public bool constraint
    {
        get
        {
            return _constraint;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<IDart>())
        {
            // A DARTS_TYPE that matches none of the three strings falls through, and nothing
            // happens.
            if (other.gameObject.GetComponent<IDart>().DARTS_TYPE == "WhirlDarts")
            {
                DartsHit.WhirlDartsHit(other.gameObject, this.gameObject);
            }
            else if (other.gameObject.GetComponent<IDart>().DARTS_TYPE == "BombDarts")
            {
                DartsHit.BombDartsHit(other.gameObject, this.gameObject);
            }
            else if (other.gameObject.GetComponent<IDart>().DARTS_TYPE == "SplitDarts")
            {
                DartsHit.SplitDartsHit(other.gameObject, this.gameObject);
            }
        }
    }

    void OnCollisionExit(Collision collision)
    {
        // isAlive stops a second unregistration, because this handler and RigForce both clear it
        // once the item is removed.
        if (isAlive && (collision.gameObject.tag == "Box" || collision.gameObject.tag == "Ground"))
        {
            this.gameObject.transform.parent = Manager.Get<Game>().root;
            GameObject.Destroy(this.gameObject, 4);
            Manager.Get<GoodsManager>().RemoveGoodsChild(this.gameObject, this.TYPE);
            Manager.Get<Game>().RemoveObject(this);
            isAlive = false;
        }
    }

    public void RigForce(float force,Vector3 dir)
    {
        // The 0.008 factor scales the impulse: a force of 500 along a unit direction gives an
        // impulse of 4.
        rig.AddForce(force * dir * 0.008f, ForceMode.Impulse);
        // XOR of all six freeze flags equals FreezeAll, and its complement clears every freeze
        // bit, so the body can now move and rotate freely.
        rig.constraints = ~(RigidbodyConstraints.FreezePositionX ^ RigidbodyConstraints.FreezePositionZ ^ RigidbodyConstraints.FreezePositionY ^ RigidbodyConstraints.FreezeRotationZ ^ RigidbodyConstraints.FreezeRotationX ^ RigidbodyConstraints.FreezeRotationY);
        this.gameObject.layer = LayerMask.NameToLayer("Over");
        this.gameObject.transform.parent = Manager.Get<Game>().root;
        GameObject.Destroy(this.gameObject, 4);
        Manager.Get<GoodsManager>().RemoveGoodsChild(this.gameObject, TYPE);
        Manager.Get<Game>().RemoveObject(this);
        isAlive = false;
    }
}

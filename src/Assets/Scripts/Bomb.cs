/*
 * When a collider with an IDart enters the bomb's trigger, the dart and the bomb go to the
 * DartsHit routine for that dart's DARTS_TYPE. Any other type, and any collider without an IDart,
 * is ignored.
 */
using UnityEngine;

/// <summary>
/// 炸弹物品
/// </summary>
public class Bomb : IObject
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<IDart>())
        {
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
}

/*
 * Drives a key pickup. A trigger tagged SkillsDarts collects it at once, while other darts are
 * passed by type to DartsHit, as goods are. Collecting disables its box collider and unregisters
 * it from GoodsManager. A coroutine then flies the key to a display point, spins it there and
 * flies it on to a second point, after which it destroys the key and dispatches KEY_ANIMATION_END.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Key : IObject
{

    Rigidbody _rig;
    BoxCollider _box;

    Vector3 _center = new Vector3(0f, 2.5f, 2f);
    Vector3 _des = new Vector3(-7.36f, 11.76f, 19.45f);

    bool _isValid = true;


    void Start()
    {
        _rig = this.GetComponent<Rigidbody>();
        _box = this.GetComponent<BoxCollider>();
    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        // Adds a small extra downward pull only until the collect animation starts.
        if (_isValid)
            _rig.AddForce(Vector3.down * .1f);
    }

    void OnCollisionEnter(Collision collision)
    {

    }

    public void Hit()
    {
        _box.enabled = false;
        GoodsManager goodsManager = Manager.Get<GoodsManager>();
        goodsManager.RemoveGoodsChild(this.gameObject, TYPE);
        StartCoroutine(onHit());
    }

    IEnumerator onHit()
    {
        _isValid = false;
        // Sleeping the body and turning off gravity keeps physics from fighting the position
        // changes made by hand below.
        _rig.Sleep();
        _rig.useGravity = false;
        transform.parent = Manager.Get<Game>().root;
        // Moves 0.2 units per frame toward _center and stops within 1 unit; starting 5 units away,
        // this takes about 20 frames.
        while ((transform.position - _center).magnitude > 1f)
        {
            Vector3 dir = (_center - transform.position).normalized;
            transform.position += dir * 0.2f;
            yield return 1;
        }
        // Fifteen 30-degree turns, 0.05 seconds apart, spin the key 450 degrees over about 0.75
        // seconds while y stays pinned to _center.y.
        int count = 15;
        while (count > 0)
        {
            transform.Rotate(Vector3.up, 30f);
            Vector3 pos = transform.position;
            pos.y = _center.y;
            transform.position = pos;
            yield return new WaitForSeconds(0.05f);
            count--;
        }

        // Each step moves 0.5 units and turns 6 degrees; the loop ends once the key is within 2
        // units of _des.
        while ((transform.position - _des).magnitude > 2f)
        {
            Vector3 dir = (_des - transform.position).normalized;
            transform.Rotate(Vector3.up, 6f);
            transform.position += dir * 0.5f;
            yield return new WaitForSeconds(0.01f);
        }

        GameObject.Destroy(this.gameObject);
        Manager.Get<EventSystem>().Dispatch(GameEvent.KEY_ANIMATION_END, null, false);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "SkillsDarts")
        {
            Hit();
        }
        else if (other.gameObject.GetComponent<IDart>())
        {
            if (other.gameObject.GetComponent<IDart>().DARTS_TYPE == "WhirlDarts")
            {
                DartsHit.WhirlDartsHit(other.gameObject,this.gameObject);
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

/*
 * Controls one enemy body. While Vertigo or Bindness, it shows a dizziness effect and counts
 * statuTime down until it returns to Null. Once Die, it frees rotation, moves to the "Over" layer
 * and reparents under the game root. While it is alive, dart triggers are routed to DartsHit by
 * dart kind; those handlers call Grab when the enemy catches a dart and RigForce when it is
 * knocked out. Touching Ground starts a delayed removal from GoodsManager and destruction.
 */
using System.Collections;
using UnityEngine;

public class EnemyManage
{
    public enum EnemyStatus
    {
        Null,
        Vertigo,//眩晕
        Bindness,//眩晕
        Die,
    }
}

public class Enemy : IObject
{
    /// <summary>
    /// Set from outside this class, for example by DartsHit; Update reads it every frame.
    /// </summary>
    public EnemyManage.EnemyStatus status = EnemyManage.EnemyStatus.Null;
    [Header("敌人状态恢复时间")]
    public float statuTime = 3f; //状态恢复时间

    private GameObject go;
    private float gravity = 10f;

    private GameObject _win;
    private GameObject _lose;
    private GameObject _vertigoPrefab;//眩晕特效对象
    private AudioSource _audio;

    private void Awake()
    {
        rig = GetComponent<Rigidbody>();
        // FreezePosition is 14, so ~FreezePosition clears only the three position bits; position
        // stays free while rotation stays frozen.
        rig.constraints = ~RigidbodyConstraints.FreezePosition;
        _win = transform.Find("win").gameObject;
        _lose = transform.Find("lose").gameObject;

        _audio = GetComponent<AudioSource>();
    }

    #region 接口
    public void Reset()
    {
        _win.SetActive(false);
        _lose.SetActive(false);
    }

    private void FixedUpdate()
    {
    }
    private void Update()
    {
        if (status == EnemyManage.EnemyStatus.Vertigo || status == EnemyManage.EnemyStatus.Bindness)//打马屁股眩晕状态
        {
            playVertigoAnimation();
            // When the countdown falls below zero, statuTime is refilled to 3 s, so every later
            // stun lasts 3 s whatever the inspector value was.
            statuTime -= Time.deltaTime;

            if (statuTime < 0 && status != EnemyManage.EnemyStatus.Die)
            {
                statuTime = 3f;
                Destroy(_vertigoPrefab);
                status = EnemyManage.EnemyStatus.Null;
                rig.constraints = ~RigidbodyConstraints.FreezePosition;
            }
        }
        else if (status == EnemyManage.EnemyStatus.Die)
        {
            // ~FreezeAll clears every freeze bit, so a dead enemy can also tumble.
            rig.constraints = ~RigidbodyConstraints.FreezeAll;
            gameObject.layer = LayerMask.NameToLayer("Over");
            go = GameObject.Find("Ground");
            // This runs every frame while the enemy is dead, keeping the body under the game root
            // so Game.removeAll destroys it with the rest of the level.
            gameObject.transform.parent = Manager.Get<Game>().root;
        }
    }
    #endregion
    #region API
    public void Grab(GameObject obj)
    {
        //飞镖穿过去
        Transform mouth = transform.Find("Mouth");
        obj.transform.parent = mouth;
        obj.transform.position = mouth.position;
        _win.SetActive(true);
    }

    public void RigForce(float force, Vector3 dir)
    {
        // dir is used as the explosion centre, a world position, with radius 1; for example, force
        // 1500 becomes 1200.
        rig.AddExplosionForce(force * 0.8f, dir, 1);
        _lose.SetActive(true);
        _audio.Play();
        playFeatherFX();
    }

    #endregion
    private void playVertigoAnimation()
    {
        // The effect is created once and reused until the stun ends and Update destroys it.
        if(_vertigoPrefab == null)
        {
            GameObject fx = Resources.Load("Prefabs/FX/fx_vertigo") as GameObject;
            Transform parent = transform.Find("vertigo");
            _vertigoPrefab = GameObject.Instantiate<GameObject>(fx);
            _vertigoPrefab.transform.position = parent.position;
            _vertigoPrefab.transform.parent = parent;
        }
    }

    private void playFeatherFX()
    {
        GameObject obj = Resources.Load("Prefabs/FX/featherFX") as GameObject;
        GameObject go = GameObject.Instantiate<GameObject>(obj);
        go.transform.parent = Manager.Get<Game>().root;
        go.transform.position = this.transform.position;
    }

    private IEnumerator delayDestroy()
    {
        yield return new WaitForSeconds(2f);
        // Only one disappear effect exists at a time; it is found by the "(Clone)" name that
        // Instantiate gives copies.
        if (GameObject.Find("fx_disappear(Clone)") == null)
        {
            GameObject fx = Resources.Load("Prefabs/FX/fx_disappear") as GameObject;
            GameObject go = GameObject.Instantiate<GameObject>(fx);
            go.transform.position = this.transform.position;
        }
        Manager.Get<GoodsManager>().RemoveGoodsChild(this.gameObject, this.TYPE);
        GameObject.Destroy(this.gameObject, 0.1f);
    }

/***************************************碰撞函数*******************************************/
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            StartCoroutine(delayDestroy());
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The IDart check relies on Unity's implicit bool conversion, which is false when the
        // component is missing; a dead enemy ignores darts.
        if (other.gameObject.GetComponent<IDart>() && status != EnemyManage.EnemyStatus.Die)
        {
            //命中旋转飞镖
            if (other.gameObject.GetComponent<IDart>().DARTS_TYPE == "WhirlDarts")
            {
                DartsHit.WhirlDartsHit(other.gameObject, this.gameObject);
            }
            //命中爆炸飞镖
            else if (other.gameObject.GetComponent<IDart>().DARTS_TYPE == "BombDarts")
            {
                DartsHit.BombDartsHit(other.gameObject, this.gameObject);
            }
            //命中分裂飞镖
            else if (other.gameObject.GetComponent<IDart>().DARTS_TYPE == "SplitDarts")
            {
                DartsHit.SplitDartsHit(other.gameObject, this.gameObject);
            }
        }
    }
    /***************************************碰撞函数)*******************************************/
}

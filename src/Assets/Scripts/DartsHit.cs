/*
 * Decides what a dart does to whatever it touches. There is one public entry per dart kind (whirl,
 * bomb, split); each branches on the touched object's tag and calls shared private handlers, and a
 * tag with no branch does nothing. Enemy.OnTriggerEnter and IDart.OnTriggerEnter call these
 * entries with the dart first and the touched object second. The handlers change state on both
 * sides: they raise the dart's hitCount, set Enemy.status to Die, destroy bombs, and pass the
 * thrown dart to Dart1 for resetting.
 */
using UnityEngine;

public class DartsWeaponItem
{
    public enum WeaponItem
    {
        WhirlDarts,
        BombDarts,
    }
}

public class DartsHit
{
    //***************************召唤***************************/
    /// <param name="other">旋转飞镖碰撞体</param>
    /// <param name="obj">命中物体的标签</param>
    public static void WhirlDartsHit(GameObject other, GameObject obj)
    {
        if (obj.tag == "Goods") //打击任务
        {
            CutHitGoods(other, obj);
        }
        else if (obj.tag == "Enemy") //打击敌人
        {
            HitEnemy(other, obj);
        }
        else if (obj.tag == "Bomb") //打击炸弹
        {
            HitBomb(other, obj);
        }
        else if (obj.tag == "EnemyBack") //打击恶魔的屁股
        {
            // HitEnemyBack takes the touched object first and the dart second, the reverse of the
            // other handlers.
            HitEnemyBack(obj, other);
        }
        else if (obj.tag == "Keys") //打击钥匙
        {
            HitKeys(other, obj);
        }
    }

    /// <param name="other">爆炸飞镖碰撞体</param>
    /// <param name="obj">命中物体的标签</param>
    public static void BombDartsHit(GameObject other, GameObject obj)
    {
        //敌人
        if (obj.tag == "Enemy")
        {
            HitEnemy(other, obj);
        }
        //物品
        else if (obj.tag == "Goods")
        {
            Camera.main.GetComponent<CameraShake>().Shake();
            Utils.Vibrate(100);
            // Unlike CutHitGoods, this branch cuts alive and dead goods alike, and hitCount rises
            // only through SetHitGoodsInitPos.
            IDart dart = other.gameObject.GetComponent<IDart>();
            //播放爆炸特效
            dart.createBombPrefabs(obj);
            //执行飞镖继续召唤函数
            SetHitGoodsInitPos(other);
            // Goods are pushed along the line from the dart to the goods, and the explode cut is
            // centred one unit back along that line from the goods, toward the dart.
            Vector3 dir = (obj.transform.position - other.transform.position).normalized;
            Goods rig = obj.GetComponent<Goods>();
            rig.RigForce(dart.force, dir);
            MeshCut meshCut = other.gameObject.GetComponent<MeshCut>();
            meshCut.ExplodeCut(obj.gameObject, (obj.transform.position - dir), dart.force, dir);
        }
        //炸弹
        else if (obj.tag == "Bomb")
        {
            HitBomb(other, obj);
        }
        //钥匙
        else if (obj.tag == "Keys")
        {
            HitKeys(other, obj);
            //播放爆炸特效
            other.gameObject.GetComponent<IDart>().createBombPrefabs(obj);
            //执行飞镖继续召唤函数
            SetHitGoodsInitPos(other);
        }
        //打击恶魔的屁股
        else if (obj.tag == "EnemyBack")
        {
            HitEnemyBack(obj, other);
        }
    }

    /// <param name="other">分裂飞镖碰撞体</param>
    /// <param name="obj">命中物体的标签</param>
    public static void SplitDartsHit(GameObject other, GameObject obj)
    {
        //物品
        if (obj.tag == "Goods")
        {
            CutHitGoods(other, obj);
            // Only the thrown dart (mainDarts true) splits and is reset; clones made by
            // CreateSplitObj cut the goods and fly on.
            if (other.GetComponent<Dart1>().mainDarts) //如果打击的是初始飞镖，就分裂飞镖
            {
                CreateSplitObj(other.gameObject);
                SetHitGoodsInitPos(other);
            }
        }
        //敌人
        else if (obj.tag == "Enemy")
        {
            if (other.gameObject.GetComponent<Dart1>().mainDarts)
            {
                HitEnemy(other, obj);
            }
            else if (obj.gameObject.GetComponent<Enemy>().status != EnemyManage.EnemyStatus.Die)
            {
                GameObject.Destroy(other.gameObject);
            }
        }
        //打击恶魔的屁股
        else if (obj.tag == "EnemyBack")
        {
            if (other.gameObject.GetComponent<Dart1>().mainDarts)
            {
                HitEnemyBack(obj, other);
            }
            else
            {
                GameObject result = obj.transform.parent.gameObject;

                if (result.gameObject.GetComponent<Enemy>().status != EnemyManage.EnemyStatus.Die)
                {
                    GameObject.Destroy(other.gameObject);
                }
            }
        }
        //钥匙
        else if (obj.tag == "Keys")
        {
            HitKeys(other, obj);
            // Keys split every dart that hits them, clones included, but only the thrown dart is
            // reset.
            CreateSplitObj(other.gameObject);
            if (other.GetComponent<Dart1>().mainDarts)
            {
                SetHitGoodsInitPos(other);
            }
        }
        //炸弹
        else if (obj.tag == "Bomb")
        {
            if(other.GetComponent<Dart1>().mainDarts)
            {
                HitBomb(other.gameObject, obj);
                CreateSplitObj(other.gameObject);
                SetHitGoodsInitPos(other);
            }
            else
            {
                // A clone still sets the bomb off but neither splits nor is reset.
                HitBomb(other.gameObject, obj);
            }
        }
    }

    //***************************创建分裂物体***************************/
    private static void CreateSplitObj(GameObject other)
    {
        // Two copies of the dart start at its position and are pushed to the left and right of its
        // current direction. For example, direction (0,0,1) becomes (-0.32,0,1) and (0.32,0,1);
        // times 1500 these give forces (-480,0,1500) and (480,0,1500). The shifted vector is not
        // normalised again. Each clone is destroyed after two seconds.
        for (int i = 0; i < 2; i++)
        {
            GameObject go = GameObject.Instantiate<GameObject>(other.gameObject);
            // Each copy inherits the source's mainDarts value, so it is cleared here to stop
            // clones from splitting again on goods or bombs.
            go.GetComponent<Dart1>().mainDarts = false;
            Vector3 dir = other.gameObject.GetComponent<IDart>().GetDirection();
            go.transform.position = other.gameObject.transform.position;

            if (i == 0)
            {
                dir.x -= 0.32f;
            }
            else
            {
                dir.x += 0.32f;
            }

            go.GetComponent<Rigidbody>().AddForce(dir *  1500f);
            GameObject.Destroy(go, 2);
        }
    }

    //***************************重置飞镖***************************/
    private static void SetHitGoodsInitPos(GameObject other)
    {
        IDart dart1 = other.gameObject.GetComponent<IDart>();
        dart1.hitCount++;

        if(other.gameObject.GetComponent<IDart>().DARTS_TYPE == "BombDarts")
        {
            dart1.bombEffect();
        }

        // The model is hidden here; the dart object itself stays active for the Dart1 calls that
        // follow.
        other.gameObject.transform.Find("model").gameObject.SetActive(false);
        Dart1 dart = other.gameObject.GetComponent<Dart1>();
        dart.InitDartsPos();
        dart.GetIEnumerFunction();
    }
    
    //***************************飞镖击中目标***************************/
    private static void CutHitGoods(GameObject other, GameObject obj)
    {
        IDart dart = other.gameObject.GetComponent<IDart>();
        // The hit effect shows even on goods that are no longer alive; only alive goods are
        // pushed, cut at the dart's position and counted.
        dart.hitEffect();
        //运动方向
        Vector3 dir = dart.GetDirection();
        Goods rig = obj.GetComponent<Goods>();

        if (rig.isAlive)
        {
            dart.PlaySlashAudio();
            rig.RigForce(dart.force, dir);
            MeshCut meshCut = other.gameObject.GetComponent<MeshCut>();
            meshCut.Cut(obj, other.gameObject.transform.position, dart.force, dir);
            Utils.Vibrate(100);
            dart.hitCount++;
        }
    }

    private static void HitBomb(GameObject other, GameObject obj)
    {
        IDart dart1 = other.gameObject.GetComponent<IDart>();
        Dart1 dart = other.gameObject.GetComponent<Dart1>();

        // Only a bomb dart hides its model and runs GetIEnumerFunction; other darts keep flying
        // after setting a bomb off.
        if (dart1.DARTS_TYPE == "BombDarts")
        {
            other.transform.Find("model").gameObject.SetActive(false);
            dart.GetIEnumerFunction();
        }

        dart1.bombEffect();
        Camera.main.GetComponent<CameraShake>().Shake();
        // The dart itself is passed in, so the blast prefab appears at the dart rather than at the
        // bomb.
        dart1.createBombPrefabs(other);
        Manager.Get<GoodsManager>().RemoveGoodsChild(obj.gameObject, string.Empty);
        GameObject.Destroy(obj.gameObject);
        Utils.Vibrate(100);
        dart1.hitCount++;
    }

    private static void HitEnemy(GameObject other, GameObject obj)
    {
        Enemy enemy = obj.GetComponent<Enemy>();
        IDart dart1 = other.gameObject.GetComponent<IDart>();

        // When objDirection is false, the enemy is left untouched.
        if(dart1.objDirection)
        {
            // An enemy in its normal state catches the dart. The dart is frozen and its collider
            // disabled, the failure event is sent, the dart is parented into the enemy's mouth,
            // and its IDart component is removed.
            if (enemy.status == EnemyManage.EnemyStatus.Null)
            {
                other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                other.gameObject.GetComponent<BoxCollider>().enabled = false;
                Manager.Get<EventSystem>().Dispatch(GameEvent.GAME_FAILED, other, false);
                enemy.Grab(other.gameObject);
                GameObject.Destroy(other.gameObject.GetComponent<IDart>());
                Utils.Vibrate(500);
            }
            else
            {
                // Any other status knocks the enemy out. The explosion centre is one unit behind
                // the dart along its direction, so the enemy is pushed forward, and its status
                // becomes Die.
                dart1.hitEffect();
                Vector3 vec = dart1.GetDirection();
                vec = other.gameObject.transform.position - vec;
                enemy.RigForce(dart1.force, vec);
                enemy.status = EnemyManage.EnemyStatus.Die;
            }
        }
    }

    private static void HitEnemyBack(GameObject other, GameObject obj)
    {
        // The EnemyBack collider is a child object; its parent holds the Enemy component.
        Enemy enemy = other.transform.parent.gameObject.GetComponent<Enemy>();

        if (enemy.status != EnemyManage.EnemyStatus.Die)
        {
            IDart dart1 = obj.gameObject.GetComponent<IDart>();
            Dart1 dart = obj.gameObject.GetComponent<Dart1>();

            if (dart1.DARTS_TYPE == "SplitDarts")
            {
                CreateSplitObj(obj);
                obj.gameObject.transform.Find("model").gameObject.SetActive(false);
                dart.GetIEnumerFunction();
            }
            else if (dart1.DARTS_TYPE == "BombDarts")
            {
                dart1.createBombPrefabs(obj);
                obj.transform.Find("model").gameObject.SetActive(false);
                dart.GetIEnumerFunction();
            }

            dart1.hitEffect();
            Vector3 vec = dart1.GetDirection();
            // A random sideways jitter of up to 0.3 on x, followed by normalising, varies where
            // the explosion centre lands behind the dart.
            vec.x += Random.Range(-0.3f, 0.3f);
            vec.Normalize();

            vec = obj.gameObject.transform.position - vec;
            // Status is set before RigForce, so Enemy.Update begins death handling on its next
            // frame and Enemy.OnTriggerEnter ignores darts from then on.
            enemy.status = EnemyManage.EnemyStatus.Die; //击中后羽毛散落
            enemy.RigForce(dart1.force, vec);
            dart1.hitCount++;
        }        
    }

    private static void HitKeys(GameObject other, GameObject obj)
    {
        obj.gameObject.GetComponent<Key>().Hit();
    }
}

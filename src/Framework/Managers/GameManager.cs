/*
 * Builds a level's objects from JSON config and runs its timed behaviour. CreateLevel loads the
 * config objects, picks the current level's entry through GetLevelData, lays out tracks through
 * CreateGameLevel.LoadTrack, and then calls SetBoxCount. SetBoxCount finds each track by the
 * "track"+index name that CreateTrack gives it, then for each box calls CreatePlatform,
 * IsPlatformMove and SetGoodsCount. These share the fields boxItem, ropeObj, loadingPlatform, size
 * and goodsCount as running state, so their call order matters. Tick repeats SetBoxCount on reward
 * levels and drives the timed rope release.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class GameManager : IManager, Tickable
{
    /// <summary>
    /// Every track root made by CreateTrack, destroyed together by ObjectDestroy.
    /// </summary>
    List<GameObject> boxObjs = new List<GameObject>();
    GameObject boxItem, loadingPlatform, ropeObj;
    /// <summary>
    /// Goods type ids held back on key levels so one of them can be replaced by the key;
    /// SetBoxCount empties it after each box.
    /// </summary>
    List<int> randomtype = new List<int>();
    private Transform _root;
    private ConfigManager conManager;
    /// <summary>
    /// Running stack height used by SetGoodsCount; it is reset to 1.75 before each box's goods are
    /// placed.
    /// </summary>
    float size = 1.75f;   
    public int level;
    JsonData levelData, levelPlatform;
    private GoodsInfo goodsInfo;
    bool isKeys;//  关卡是否有钥匙
    int goodsCount;//  关卡的对象数
    int attackPassGoodsCount;//  关卡有几个能过人的对象
    public bool isReward;//  是否触发奖励
    float rewTime;

    bool isSetRopeTime;// 是否开启定时绳子自动转落
    bool isSetRopeCount;//  生成一次绳子

    List<GameObject> ropeObjs = new List<GameObject>();//  记录生成的绳子

    /// <summary>
    /// Delays in seconds read by GetLevelData; each delay is counted from the previous release, not
    /// from level start.
    /// </summary>
    List<float> ropeMoveTime = new List<float>();//  记录每个绳子掉落的时间
    int ropeMoveTimeIndex =0;//  定时绳子时间
    /// <summary>
    /// Starts at -1 so that the first increment in OpenRopeTime points at rope 0.
    /// </summary>
    int ropeObjIndex = -1;//  记录最后一个绳子的位置
    float ropeTime;// 当前时间

    

    public void Init()
    {
    }

    public void Terminate()
    {
    }

    public void Tick(float dt)
    {
        // Timing uses Time.deltaTime rather than the dt argument.
        if (this.isReward)
        {
            rewTime += Time.deltaTime;
            // Each time more than 0.8 s has built up, SetBoxCount runs again on the same platform
            // data and spawns another wave. level is passed as isRewardLevel, so it stays 0 here.
            if (rewTime > 0.8)
            {
                rewTime = 0;
                this.SetBoxCount(levelPlatform, level);
            }
        }
      
        // OpenRopeTime clears this flag after the last rope is released, which stops these calls.
        if (isSetRopeTime)
        {
            OpenRopeTime();
        }
    }

    /// <summary>
    /// 绳子定时转落
    /// </summary>
    private void OpenRopeTime()
    {
        ropeTime += Time.deltaTime;
        // On a release, the inner loop enables ropes until it reaches an odd index, so ropes are
        // released in pairs. Example: delays [2, 3] and four ropes release ropes 0 and 1 at 2 s,
        // then ropes 2 and 3 three seconds later, after which the schedule state is reset.
        for (int i = 0; i < ropeMoveTime.Count; i++)
        {
            if (isSetRopeTime && ropeTime > ropeMoveTime[ropeMoveTimeIndex])
            {
                ropeTime = 0;
                ropeMoveTimeIndex++;
                for (int j = 0; j < ropeObjs.Count; j++)
                {
                    ropeObjIndex++;
                    ropeObjs[ropeObjIndex].GetComponent<Rope>().enabled = true;
                    // When the last queued rope is enabled, all schedule state goes back to the
                    // values GetLevelData starts from.
                    if (ropeObjIndex == ropeObjs.Count - 1)
                    {
                        isSetRopeTime = false;
                        ropeMoveTime = new List<float>();
                        ropeObjs = new List<GameObject>();
                        ropeMoveTimeIndex = 0;
                        ropeObjIndex = -1;
                    }

                    if (ropeObjIndex % 2 == 1)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 添加物品
    /// </summary>
  public  void SetBoxCount(JsonData platform, int isRewardLevel)
   {
        //  isRewardLevel  根据传出的ID 决定删除
        if (isRewardLevel == 0)
        {
            // Level 0 counts as the reward level. No code in this class sets isReward back to
            // false.
            isReward = true;
        }

        // Entry i belongs to the object "track"+i, so the tracks must already exist. Entries whose
        // isBox is false are skipped.
        for (int i = 0; i < platform.Count; i++)
        { 
            //  获得当前平台的子节点
            if ((bool)platform[i]["isBox"])
            {
                // boxItem is a field because CreatePlatform and IsPlatformMove read it, so it must
                // be set before they run.
                GameObject track_Obj = _root.Find("track" + i).gameObject;
                boxItem = track_Obj.transform.Find("BoxItem").gameObject;
                //  场景中的物品个数
                JsonData boxCount = platform[i]["boxCount"];
                bool isBoxMove = (bool)platform[i]["isBoxMove"];

                bool isRope = (bool)platform[i]["isRope"];//  是否添加绳子
                int ropeID = int.Parse(platform[i]["ropeID"].ToJson());//  绳子的ID
                JsonData boxID = platform[i]["boxID"];//  对象ID

                // InvariantCulture keeps the decimal point from depending on the device locale.
                float ropeInitAngle = float.Parse(platform[i]["ropeInitAngle"].ToJson(), System.Globalization.CultureInfo.InvariantCulture);//  绳子的初始角度
                string path = goodsInfo.LoadGoodsJson(int.Parse(boxID.ToJson()));
                // This arms the creation of a single rope per platform. CreatePlatform clears it
                // after the first box, and later boxes on this platform hang from the same
                // ropeObj.
                this.isSetRopeCount = isRope;

                for (int j = 0; j < boxCount.Count; j++)
                {
                    //  每次生成的物品个数
                    JsonData goodsType = boxCount["box" + (j + 1)]["goodsType"];
                    JsonData boxPos = boxCount["box" + (j + 1)]["boxPos"];

                    // A box with an empty goodsType list gets no platform and no goods.
                    if (goodsType.Count != 0)
                    {

                        CreatePlatform(platform[i], boxPos, path, isRewardLevel, isRope, ropeID);

                        //  是否开启平台运动信息
                        this.IsPlatformMove(platform[i], track_Obj, isBoxMove, isRewardLevel);
                        // Resetting the height and count makes the first goods land at
                        // SetGoodsCount's base heights.
                        size = 1.75f;
                        this.goodsCount = 0;
                        for (int k = 0; k < goodsType.Count; k++)
                        {
                            // Key levels only collect ids here for the second pass below.
                            // Otherwise each goods is spawned at once, and -1 means a random id
                            // from 1 to attackPassGoodsCount, because Unity's integer Random.Range
                            // excludes its upper bound.
                            if (isKeys)
                            {
                                randomtype.Add(int.Parse(goodsType[k].ToJson()));
                            }
                            else
                                if ((int)goodsType[k] == -1)
                                {
                                    goodsCount++;
                                    int goodsRandomType = Random.Range(1, attackPassGoodsCount + 1);
                                    string path_Type = goodsInfo.LoadGoodsJson(goodsRandomType);
                                    this.SetGoodsCount(path_Type);
                                }
                                else
                                {
                                    goodsCount++;
                                    string path_Type = goodsInfo.LoadGoodsJson(int.Parse(goodsType[k].ToJson()));
                                    this.SetGoodsCount(path_Type);
                                }
                        }

                        //  所作物品可能被删除，所以这个键值不会有
                        if (randomtype.Count != 0)
                        {
                            for (int l = 0; l < randomtype.Count; l++)
                            {
                                int index = -1;
                                if (isKeys)
                                {
                                    // index can be 0 to randomtype.Count. When it equals Count it
                                    // matches no element. Example: with three ids and index 3, the
                                    // key is placed only if this is the last id of the last box on
                                    // the last platform.
                                    index = Random.Range(0, randomtype.Count + 1);
                                }

                                if (randomtype[l] == -1)
                                {
                                    randomtype[l] = Random.Range(1, attackPassGoodsCount + 1);
                                }

                                // Ids above 100 are always spawned as they are and are never
                                // swapped for the key.
                                if (randomtype[l] > 100)
                                {
                                    goodsCount++;
                                    string goodsType_path = goodsInfo.LoadGoodsJson(randomtype[l]);
                                    this.SetGoodsCount(goodsType_path);
                                }
                                else
                                    if ((l == index && isKeys) || (j == boxCount.Count - 1 && l == randomtype.Count - 1 && i == platform.Count - 1 && isKeys))
                                    {
                                        // Clearing isKeys allows only one key per SetBoxCount run.
                                        // Later boxes then go through the immediate path above.
                                        this.isKeys = false;
                                        goodsCount++;
                                        string goodsType_path = goodsInfo.LoadGoodsJson((int)ItemType.Key);
                                        this.SetGoodsCount(goodsType_path);
                                    }
                                    else
                                        if (l != index || !isKeys)
                                        {
                                            goodsCount++;
                                            string goodsType_path = goodsInfo.LoadGoodsJson(randomtype[l]);
                                            this.SetGoodsCount(goodsType_path);
                                        }
                            }

                            randomtype = new List<int>();
                        }

                    }
                }

                // The rotation goes onto the rope created for this platform, after all its boxes
                // are hung. Its value is placed in the quaternion's z component, with w set to 1.
                if (isRope)
                {
                    //  设置绳子的初始角度
                    ropeObj.transform.localRotation = new Quaternion(0, 0, ropeInitAngle, 1);
                }
            }
        }
    }

    /// <summary>
    /// 创建平台
    /// </summary>
    private void CreatePlatform(JsonData platform, JsonData boxPos, string path, int isRewardLevel, bool isRope, int ropeID)
    {

        //  添加绳子
        if (isRope)
        {
            // boxPos is read as three numbers: x, y and z.
            float[] allPos = new float[boxPos.Count];
            string ropePath = goodsInfo.LoadGoodsJson(ropeID);

            for (int i = 0; i < boxPos.Count; i++)
            {
                allPos[i] = float.Parse(boxPos[i].ToJson(), System.Globalization.CultureInfo.InvariantCulture);
            }

            //  创建绳子
            if (isSetRopeCount)
            {
                isSetRopeCount = false;
                // The rope comes from ObjectPoolMag and sits under boxItem with its y negated. The
                // platform below is then placed at the un-negated position inside the rope.
                ropeObj = ObjectPoolMag.Get(ropePath);
                ropeObj.transform.parent = boxItem.transform;
                ropeObj.transform.localPosition = new Vector3(allPos[0], -allPos[1], allPos[2]);
            }

            //  添加多个绳子
            if (!isSetRopeTime)
            {
                // Without a timed schedule the Rope component starts at once. Otherwise the rope
                // is queued for OpenRopeTime, and because this runs once per box, a rope that
                // carries several boxes is queued once per box.
                ropeObj.GetComponent<Rope>().enabled = true;
            }
            else
            {
                this.ropeObjs.Add(ropeObj);
            }

            loadingPlatform = ObjectPoolMag.Get(path);
            loadingPlatform.transform.parent = ropeObj.transform;
            loadingPlatform.transform.localPosition = new Vector3(allPos[0], allPos[1], allPos[2]);

            //  给铁箱子绳子取消平台
            if (ropeID == 1002)
            {
                GameObject platformObj = loadingPlatform.transform.Find("box_platform").gameObject;
                GameObject.Destroy(platformObj);
            }
            else
            {
                loadingPlatform.transform.Find("box_platform").GetComponent<MeshRenderer>().enabled = false;
            }
        }
        else
            //  如果没有坐标点，就是单个物品，只添加路径
            if (boxPos.Count == 0)
            {
                //单个物品
                loadingPlatform = ObjectPoolMag.Get(path);
                loadingPlatform.transform.parent = boxItem.transform;
                loadingPlatform.transform.localPosition = Vector3.zero;
                //  没有坐标不能继续平台，所以关闭显示
                if (isRewardLevel == 0)
                {
                    loadingPlatform.transform.Find("box_platform").GetComponent<MeshRenderer>().enabled = false;
                }
            }
            else
            {
                float[] allPos = new float[boxPos.Count];
                for (int i = 0; i < boxPos.Count; i++)
                {
                    allPos[i] = float.Parse(boxPos[i].ToJson(), System.Globalization.CultureInfo.InvariantCulture);
                }

                loadingPlatform = ObjectPoolMag.Get(path);
                loadingPlatform.transform.parent = boxItem.transform;
                loadingPlatform.transform.localPosition = new Vector3(allPos[0], allPos[1], allPos[2]);

                //  如果是奖励关卡,之显示路劲线
                if (isRewardLevel == 0)
                {
                    this.RewardObjectMove(platform, loadingPlatform, isRewardLevel);
                }

            }
    }

    /// <summary>
    /// 是否开启平台运动的信息
    /// </summary>
    private void IsPlatformMove(JsonData platform, GameObject objOrbit, bool isboxMove, int isRewardLevel)
    {
        //  平台运动信息，也是运动物品的运动路径
        if (isboxMove && isRewardLevel != 0)
        {
            // Only non-reward levels with isBoxMove reach this. Each routine entry is a point of
            // at least three numbers that becomes a Vector3 in basePoint.
            int len = platform["routine"].Count;
            // The mover is added once per boxItem, so later boxes on the same track reuse the
            // first box's speed and route.
            if (!boxItem.GetComponent<DrawBesizerLine>())
            {
                DrawBesizerLine db = boxItem.AddComponent<DrawBesizerLine>();

                db.speed = (int)platform["moveSpeed"];
                db.isRotating = (bool)platform["isCircle"];
                db.basePoint = new Vector3[len];

                for (int i = 0; i < len; i++)
                {
                    JsonData data = platform["routine"][i];
                    float[] pos = new float[data.Count];

                    for (int j = 0; j < data.Count; j++)
                    {
                        pos[j] = float.Parse(data[j].ToJson(), System.Globalization.CultureInfo.InvariantCulture);
                    }

                    db.basePoint[i] = new Vector3(pos[0], pos[1], pos[2]);
                }
            }
        }
    }

    /// <summary>
    /// 移动追踪
    /// </summary>
    private void RewardObjectMove(JsonData platform, GameObject loadingPlatform, int isRewardLevel)
    {
        int len = platform["routine"].Count;

        // A pooled object that already has a DrawBesizerLine keeps its existing speed and route.
        if (!loadingPlatform.GetComponent<DrawBesizerLine>())
        {
            //  生成Line,显示Obj移动路径
            if (!loadingPlatform.GetComponent<LineRenderer>())
            {
                // A LineRenderer is added, disabled, only if one is not already there.
                LineRenderer lr = loadingPlatform.AddComponent<LineRenderer>();
                lr.enabled = false;
            }

            //  移除移动平台
            GameObject platformObj = loadingPlatform.transform.Find("box_platform").gameObject;
            platformObj.GetComponent<MeshRenderer>().enabled = false;

            //  绘制Obj的移动路径
            DrawBesizerLine db = loadingPlatform.AddComponent<DrawBesizerLine>();

            // The level value is passed on to DrawBesizerLine along with speed, looping and
            // points.
            db.rewardLevel = isRewardLevel;
            db.speed = (int)platform["moveSpeed"];
            db.isRotating = (bool)platform["isCircle"];
            db.basePoint = new Vector3[len];

            for (int i = 0; i < len; i++)
            {
                JsonData data = platform["routine"][i];
                float[] pos = new float[data.Count];

                for (int j = 0; j < data.Count; j++)
                {
                    pos[j] = float.Parse(data[j].ToJson(), System.Globalization.CultureInfo.InvariantCulture);
                }

                db.basePoint[i] = new Vector3(pos[0], pos[1], pos[2]);
            }
        }
    }

    /// <summary>
    /// 放置物品到平台上
    /// </summary>
    public void SetGoodsCount(string path)
    {
        // The goods are parented under the current loadingPlatform's "Goods" child, so
        // CreatePlatform must have run for this box first.
        GameObject goods = ObjectPoolMag.Get(path);
        IObject obj = goods.GetComponent<IObject>();

        // TYPE is copied from the tag, and the tag decides the height of the first goods.
        obj.TYPE = goods.tag;
        Manager.Get<GoodsManager>().AddGoodsChild(goods, isReward);

        goods.transform.parent = loadingPlatform.transform.Find("Goods");
        // Callers increment goodsCount before each call, so the first goods sees 1.
        if (goodsCount == 1)
        {
            if (obj.TYPE == "Enemy")
            {
                goods.transform.localPosition = new Vector3(0, 1f, 0);
            }
            else
                if (obj.TYPE == "Bomb")
                {
                    goods.transform.localPosition = new Vector3(0, 1.4f, 0);
                }
                else if (obj.TYPE == "Keys")
                {
                    goods.transform.localPosition = new Vector3(0, 1.27f, 0);
                }
                else
                {
                    goods.transform.localPosition = new Vector3(0, size, 0);
                }
        }
        else
        {
            // Later goods raise size by half their collider height and sit 0.5 above it. Example:
            // size 1.75 and a collider height of 1 give size 2.25 at y 2.75. A next collider
            // height of 2 gives size 3.25 at y 3.75.
            size = size + goods.GetComponent<BoxCollider>().size.y / 2;
            goods.transform.localPosition = new Vector3(0, size + 0.5f, 0);

        }


    }

    /// <summary>
    /// 销毁平台及物品
    /// </summary>
    public void ObjectDestroy()
    {
        // Destroys the track roots and everything parented under them.
        for (int i = 0; i < boxObjs.Count; i++)
        {
            GameObject.Destroy(boxObjs[i]);
        }
    }

    /// <summary>
    /// 创建平台和物品
    /// </summary>
    public void CreateTrack(string path, Vector3 pos, int index, bool isNone, bool isCircle)
    {
        // _root is cached here, and SetBoxCount later searches it for the tracks.
        _root = Manager.Get<Game>().root;
        //  平台
        GameObject obj = new GameObject("track" + index);
        obj.transform.parent = _root;
        obj.transform.localPosition = pos;
        boxObjs.Add(obj);

        if (!isNone)
        {
            //  放置平台
            if (!isCircle)
            {
                //  转圈和imgo的特效的平台和物品分开在两个
                GameObject tors = ObjectPoolMag.Get(path);
                tors.transform.parent = obj.transform;
                tors.transform.localPosition = pos;
            }
            else
            {
                GameObject tors = ObjectPoolMag.Get(path);
                tors.transform.parent = _root;
                tors.transform.localPosition = pos;
            }
        }

        // BoxItem holds the boxes, ropes and movers that SetBoxCount adds. It sits at height 1 and
        // at the z of pos.
        GameObject boxItemObj = new GameObject("BoxItem");
        boxItemObj.AddComponent<LineRenderer>().enabled = false;
        boxItemObj.transform.parent = obj.transform;
        boxItemObj.transform.localPosition = new Vector3(0, 1, pos.z);
    }

    public void CreateLevel()
    {
        rewTime = 0;
        // The pool is set up before any ObjectPoolMag.Get call in this level.
        ObjectPoolMag.InitObjectPool();
        this.conManager = Manager.Get<ConfigManager>();

        LevelInfo levelInfo = conManager.Get<LevelInfo>();
        goodsInfo = conManager.Get<GoodsInfo>();

        int levelIndex = Manager.Get<ConfigManager>().Get<UserConfig>().GetData().levelIndex;

        // The level number comes from the saved level index through LevelConfig.
        this.level = conManager.Get<LevelConfig>().GetLoadLevelJson(levelIndex);
        //  获得关卡配置表
        levelData = levelInfo.GetLoadLevelData();

        //  读取关卡数据
        this.GetLevelData(levelData);

       List< TrackJsonObject > trackJs = Manager.Get<ConfigManager>().Get<TrackConfig>().GetTrackJson();
       
        attackPassGoodsCount = goodsInfo.GetAttackPassGoodsCount();
        // If the key was already taken at this level or a later one, no key spawns.
        if (Manager.Get<ConfigManager>().Get<UserConfig>().GetData().getKeysLevelID >= level)
        {
            //  这一关拿到了钥匙
            isKeys = false;
        }   

        //  创建关卡物品
        CreateGameLevel.LoadTrack(this.levelPlatform,  trackJs);
        //  向关卡添加监视平台移动的物品
        SetBoxCount(this.levelPlatform, level);
    }

    /// <summary>
    /// 读取关卡数据
    /// </summary>
    /// <param name="levelData"></param>
    private void GetLevelData(JsonData levelData)
    {
        // If several entries share the level, the last one wins. If none match, levelPlatform
        // keeps its previous value.
        for (int i = 0; i < levelData.Count; i++)
        {
            if ((int)levelData[i]["level"] == level)
            {
                levelPlatform = levelData[i]["platform"];
                isKeys = (bool)levelData[i]["isKeys"];

                isSetRopeTime = (bool)levelData[i]["isSetRopeTime"];
                // The schedule lists are reset only for timed levels. Otherwise isSetRopeTime
                // being false keeps Tick from reading them.
                if (isSetRopeTime)
                {
                    ropeMoveTime = new List<float>();
                    ropeObjs = new List<GameObject>();
                    ropeMoveTimeIndex = 0;
                    ropeObjIndex = -1;
                    ropeTime = 0;
                    for (int j = 0; j < levelData[i]["ropeMoveTime"].Count; j++)
                    {
                        ropeMoveTime.Add(float.Parse(levelData[i]["ropeMoveTime"][j].ToJson(), System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
        }
    }


    public void SetLevelKeysExists()
    {
        // Stores the current level as the key level. CreateLevel compares against this value to
        // suppress the key.
        this.conManager.Get<UserConfig>().GetData().getKeysLevelID = level;
    }

    /// <summary>
    /// 重置关卡
    /// </summary>
    public void ResetLevel()
    {
        ConfigManager conManager = Manager.Get<ConfigManager>();
        UIManager uiMag = Manager.Get<UIManager>();

        // The user level index is updated, the goods are cleared and the game ended before the UI
        // returns to the lobby.
        conManager.Get<UserConfig>().SetLevelIndex();
        Manager.Get<GoodsManager>().ClearAll();
        Manager.Get<Game>().End();
        uiMag.HideAll();
        uiMag.Show("LobbyPanel");
    }
}

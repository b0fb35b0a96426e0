/*
 * Runs one play session. Init finds the scene containers and ties the GAME_START and GAME_RESTART
 * events to Play and Retry. LoadLevel and Retry rebuild the dart and the level inside coroutines.
 * Tick counts elapsed time toward a limit that Play chooses. The dart is built from the player's
 * save data, using the equipped weapon and skin, and is parked under the dart root. Other level
 * objects live under root, which removeAll empties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Game : MonoBehaviour, IManager, Tickable
{
    private bool _isRunning;

    private float _elapsedTime;
    private Transform _root;
    private Transform _dartRoot;
    private IDart _dart;//投射物

    private int _sceneID = -1;
    private int _levelID = -1;

    /// <summary>
    /// A negative _maxTime means there is no time limit; Play sets it to either MAX_TIME or -1.
    /// </summary>
    private float _maxTime = MAX_TIME;

    private static float MAX_TIME = 30f;

    private List<IObject> _objects = new List<IObject>();

    public int LevelID { get { return _levelID; } }

    public IDart dart { get { return _dart; } }

    //加载的容器
    public Transform root { get { return _root; } }

    public float MaxTime { get { return _maxTime; } }

    public float Time { get { return _maxTime - _elapsedTime; } }

    /******************************************公共接口*****************************************/
    public void Init()
    {
        _root = GameObject.Find("GameRoot/SceneRoot/GameObjects").transform;
        _dartRoot = GameObject.Find("GameRoot/SceneRoot/DartRoot").transform;

        EventSystem evtSys = Manager.Get<EventSystem>();

        evtSys.AddListener(GameEvent.GAME_START, (evt, data) =>
        {
            Play();
        });

        evtSys.AddListener(GameEvent.GAME_RESTART, (evt, data) =>
        {
            Retry();
        });
    }

    public void Terminate()
    {

    }

    public void Tick(float dt)
    {
        if (!_isRunning)
        {
            return;
        }

        _elapsedTime += dt;

        if (_maxTime < 0)
        {
            return;
        }

        // Once elapsed time reaches the limit, GAME_FINISHED is dispatched on every tick until
        // something stops the run.
        if (_elapsedTime >= _maxTime)
        {
            Manager.Get<EventSystem>().Dispatch(GameEvent.GAME_FINISHED);
        }
    }

    private IEnumerator onRetry()
    {
        removeAll();
        // Destroy takes effect at the end of a frame, so after this wait the old children are gone
        // before the new dart and level are built.
        yield return new WaitForSeconds(0.5f);
        createDart();
        createLevel();
        // Play only resets the timer if the run was stopped first, by Pause or End; otherwise it
        // returns at once.
        Play();
    }

    public void AddObject(IObject obj)
    {
        _objects.Add(obj);
    }

    public void RemoveObject(IObject obj)
    {

    }

    public void Play()
    {
        if (_isRunning)
        {
            return;
        }

        _elapsedTime = 0f;

        LevelConfig config = Manager.Get<ConfigManager>().Get<LevelConfig>();

        // Only a level whose config value is 0 is timed, with 30 s; any other value makes the run
        // untimed.
        if (config.GetLevel(_levelID) == 0)
        {
            _maxTime = MAX_TIME;
        }
        else
        {
            _maxTime = -1f;
        }
        
        // This is set before GAME_START is dispatched because the GAME_START listener from Init
        // calls Play again, and the _isRunning check then returns at once instead of recursing.
        _isRunning = true;

        Manager.Get<EventSystem>().Dispatch(GameEvent.GAME_START);
    }

    public void Throw(Vector3 dir)
    {
        _dart.Action(dir);
    }

    public void Pause()
    {
        _isRunning = false;
    }

    public void Retry()
    {
        StartCoroutine(onRetry());
    }

    public void End()
    {
        removeAll();
        _isRunning = false;
    }

    private IEnumerator onLoadLevel(int levelID)
    {
        //方块销毁特效等待时间
        yield return 1;
        // yield return 1 is an ordinary value, so Unity resumes the coroutine on the next frame,
        // and only then do these steps run.
        createLevelObjects(levelID);
        createDart();
        createLevel();
    }

    public void LoadLevel(int levelID)
    {
        StartCoroutine(onLoadLevel(levelID));
    }

    private void removeAll()
    {
        for (int i = 0; i < _root.childCount; i++)
        {
            GameObject.Destroy(_root.GetChild(i).gameObject);
        }
        _objects.Clear();
    }

    private void createLevelObjects(int levelID)
    {
        _levelID = levelID;
    }

    public void createDart()
    {
        if (_dart != null)
        {
            Destroy(_dart.gameObject);
            _dart = null;
        }

        //玩家存档数据
        SaveJson data = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();
        //道具表数据
        ShopJsonObjects weaponConfig = Manager.Get<ConfigManager>().Get<ShopItem>().GetShopItemData()[data.usingWeapon];
        // The weapon above is picked by using usingWeapon as a list index, while the skin below is
        // matched against each item's id.
        List<ShopJsonObjects> skinData = Manager.Get<ConfigManager>().Get<ShopItem>().GetShopItemData();
        GameObject go = Resources.Load<GameObject>(weaponConfig.prefab_path);
        _dart = GameObject.Instantiate<GameObject>(go).GetComponent<IDart>();
        _dart.DARTS_TYPE = weaponConfig.darts_type;
        _dart.transform.SetParent(_dartRoot);
        _dart.transform.localPosition = Vector3.zero;

        InitGetSkinTexture(skinData, data.usingSkin);
    }

    public void ChangeSkinTexture(string path)
    {
        Texture tex = Resources.Load(path) as Texture;
        // Renderer.material returns a per-renderer material instance, so this texture change
        // affects only this dart.
        _dart.transform.Find("model").Find("darts").gameObject.GetComponent<Renderer>().material.mainTexture = tex;
    }

    private void createLevel()
    {
        Manager.Get<GameManager>().CreateLevel();
    }

    private void InitGetSkinTexture(List<ShopJsonObjects> data, int skinID)
    {
        // Every item whose id equals skinID is applied, so the last match wins; with no match the
        // prefab's own texture stays.
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].id == skinID)
            {
                ChangeSkinTexture(data[i].texture);
            }
        }
    }
}

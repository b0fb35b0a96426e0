/*
 * Instantiates the GameRoot prefab and registers the managers; Game and UIManager are taken from
 * components on that root. It then initialises them and shows the loading panel, which starts
 * loading the chosen background scene, and shows the lobby. Update ticks the managers every frame.
 */
using UnityEngine;

/// <summary>
/// 启动：创建 GameRoot，注册并初始化管理器，显示加载界面和大厅，每帧更新管理器
/// </summary>
public class Main : MonoBehaviour
{
    void Start()
    {
        GameObject root = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("Prefabs/GameRoot"));
        root.name = "GameRoot";

        Manager.Register(new EventSystem());
        Manager.Register(new ConfigManager());
        Manager.Register(new SoundManager());
        Manager.Register(new Language());
        Manager.Register(new OpenedSDK());
        Manager.Register(new GoodsManager());
        Manager.Register(new GameManager());
        Manager.Register(root.GetComponent<Game>());
        Manager.Register(root.GetComponent<UIManager>());
        // Every Register call must come first, because Manager.Init only reaches managers that are
        // already registered.
        Manager.Init();

        UIManager ui = Manager.Get<UIManager>();
        int usingScenes = Manager.Get<ConfigManager>().Get<UserConfig>().GetData().usingScenes;
        ui.Show("LoadingPanel");
        ui.Get("LoadingPanel").GetComponent<LoadingPanel>().CreateScene(GetSceneBuildIndex(usingScenes));
        ui.Show("LobbyPanel");
    }

    void Update()
    {
        Manager.Tick(Time.deltaTime);
    }

    /// <summary>
    /// 场景道具 1000, 1001... 对应背景场景 1, 2...（0 是启动场景）
    /// </summary>
    public static int GetSceneBuildIndex(int scenesID)
    {
        // For example, scene item 1001 gives build index 2.
        return scenesID - 999;
    }
}

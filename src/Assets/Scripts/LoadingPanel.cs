/*
 * Loads a scene additively, unloading the previously loaded one. The slider moves toward the load
 * progress by one percent per frame, and at 100 the panel hides and asks SettingPanel to
 * initialise its icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 加载进度界面
/// </summary>
public class LoadingPanel : IPanel
{
    Slider slider;
    private AsyncOperation async;
    private int _nowprocess;

    private int _sceneID = -1;

    public override void Init()
    {
        base.Init();

        slider = transform.Find("Slider").gameObject.GetComponent<Slider>();
        this._nowprocess = 0;
    }

    public void CreateScene(int sceneID)
    {
        // Asking again for the scene already loaded does nothing, which keeps the current bar and
        // operation.
        if (_sceneID == sceneID) return;
        _nowprocess = 0;

        if (_sceneID >= 0)
        { 
            SceneManager.UnloadSceneAsync(_sceneID);
        }

        async = SceneManager.LoadSceneAsync(sceneID, new LoadSceneParameters(LoadSceneMode.Additive));
        _sceneID = sceneID;
    }

    void Update()
    {
        if (this.async == null)
        {
            return;
        }

        int value;
        // Unity reports 0.9 once loading is done and only activation remains, so from 0.9 on the
        // target is 100; for example, 0.5 gives 50.
        if (this.async.progress < 0.9f)
        {
            value = (int)(this.async.progress * 100);
        }
        else
        {
            value = 100;
        }
        if (this._nowprocess < value)
        {
            // The bar climbs one step per frame, so a full bar takes at least 100 frames even when
            // loading is quicker.
            this._nowprocess++;
        }
        this.slider.value = this._nowprocess / 100f;
        if (this._nowprocess == 100)
        {
            this.Hide();
            Manager.Get<UIManager>().Get("SettingPanel").GetComponent<SettingPanel>().IconInit();

        }
    }

}

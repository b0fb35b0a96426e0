/*
 * Owns the UI panels. Init finds the UI roots, instantiates each named panel prefab under the
 * center node and stores it by name, then inits and hides every panel. Other code shows, hides or
 * fetches panels by that name.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class UIManager : MonoBehaviour, IManager
{
    private Transform _uiRoot;
	private Transform _msgRoot;
	private Transform _center;

    private List<IPanel> _panels = new List<IPanel>();

	/// <summary>
	/// Null until Init has run.
	/// </summary>
	public Transform root {
		get {
			return _uiRoot;
		}
	}
	public Transform msgRoot {
		get {
			return _msgRoot;
		}
	}

    public void Init()
    {
        _uiRoot = GameObject.Find("GameRoot/UIRoot").transform;
		_center = GameObject.Find("GameRoot/UIRoot/center").transform;
		_msgRoot = GameObject.Find ("GameRoot/UIRoot/msgRoot").transform;
        // These calls must come after _center is found, because RegisterPanel parents each
        // instance under it.
        RegisterPanel("IngamePanel");
        RegisterPanel("LevelFailedPanel");
        RegisterPanel("LevelFinishPanel");
        RegisterPanel("LobbyPanel");
        RegisterPanel("ResetLevelPanel");
        RegisterPanel("ShopPanel");
        RegisterPanel("TutorialPanel");
        RegisterPanel("ChickenHintPanel");
        RegisterPanel("TreasurePanel");
        RegisterPanel("SettingPanel");
        RegisterPanel("HandNodePanel");
        RegisterPanel("LoadingPanel");
        foreach (IPanel p in _panels)
        {
            p.Init();
            p.Hide();
        }
    }

    public void Terminate()
    {
    }

    public void RegisterPanel(string name)
    {   
        // The prefab is loaded from Resources at Prefabs/UI/ followed by the panel name.
        GameObject obj = Resources.Load<GameObject>("Prefabs/UI/" + name);
		GameObject objInst = GameObject.Instantiate<GameObject>(obj, _center);
        RegisterPanel(name, objInst);
    }

    public void RegisterPanel(string name, GameObject obj)
    {
        IPanel p = obj.GetComponent<IPanel>();
        // An object without an IPanel is logged and skipped; its instance stays in the scene but
        // isn't tracked.
        if (p == null)
        {
            Debug.LogError("Can't find panel on " + obj.name);
            return;
        }
        p.name = name;
        _panels.Add(p);
    }

    /// <summary>
    /// Linear search: the first panel with this name wins, and null means none was registered under
    /// it.
    /// </summary>
    public IPanel Get(string panelName)
    {
        foreach (IPanel p in _panels)
        {
            if (p.name == panelName)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// An unknown name does nothing, and list is passed through to the panel's Show.
    /// </summary>
    public void Show(string panelName, params object[] list)
    {
        foreach(IPanel p in _panels)
        {
            if(p.name == panelName)
            {
                p.Show(list);
                break;
            }
        }
    }

    public void Hide(string name)
    {
        foreach(IPanel p in _panels)
        {
            if (p.name == name)
            {
                p.Hide();
                break;
            }
        }
    }

    public void HideAll()
    {
        foreach (IPanel p in _panels)
        {
            p.Hide();
        }
    }
}

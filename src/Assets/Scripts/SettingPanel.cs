/*
 * Each of the Audio, Music and Vibrate buttons flips its switch on the saved user data and redraws
 * the on icons. Back hides the panel.
 */
using UnityEngine;

/// <summary>
/// 设置界面：音效、音乐和震动开关
/// </summary>
public class SettingPanel : IPanel
{
    SaveJson _userData;

    public override void Init()
    {
        base.Init();
        // Nothing in this panel calls SaveByJson. The flipped switches are read by SoundManager
        // and Utils from GetData, but this panel never writes them to the save file.
        _userData = Manager.Get<ConfigManager>().Get<UserConfig>().GetData();

        EventTriggerListener.Get(transform.Find("Audio").gameObject).onClick = (GameObject go) =>
        {
            _userData.audioSwitch = !_userData.audioSwitch;
            IconInit();
        };
        EventTriggerListener.Get(transform.Find("Music").gameObject).onClick = (GameObject go) =>
        {
            _userData.musicSwitch = !_userData.musicSwitch;
            IconInit();
        };
        EventTriggerListener.Get(transform.Find("Vibrate").gameObject).onClick = (GameObject go) =>
        {
            _userData.vibrateSwitch = !_userData.vibrateSwitch;
            IconInit();
        };
        EventTriggerListener.Get(transform.Find("Back").gameObject).onClick = (GameObject go) =>
        {
            Hide();
        };
    }

    /// <summary>
    /// 显示每个开关的状态
    /// </summary>
    public void IconInit()
    {
        transform.Find("Audio/on").gameObject.SetActive(_userData.audioSwitch);
        transform.Find("Music/on").gameObject.SetActive(_userData.musicSwitch);
        transform.Find("Vibrate/on").gameObject.SetActive(_userData.vibrateSwitch);
    }
}

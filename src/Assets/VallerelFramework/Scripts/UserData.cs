using UnityEngine;
/// <summary>
/// 保存游戏配置数据
/// </summary>
public class UserData :IManager
{
    /// <summary>
    /// 当前关卡
    /// </summary>
    public int currLevel;

    /// <summary>
    /// Nothing to set up or release; currLevel is a plain field.
    /// </summary>
    public void Init()
    {        
    }

    public void Terminate()
    {       
    }

}

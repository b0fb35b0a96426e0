/// <summary>
/// 管理器接口
/// </summary>
public interface IManager
{
    void Init();

    void Terminate();
}

/// <summary>
/// 每帧更新的管理器
/// </summary>
public interface Tickable
{
    void Tick(float dt);
}

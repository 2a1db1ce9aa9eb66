/// <summary>
/// 配置文件下载状态
/// </summary>
public enum DataDownState
{
    None = 0,
    Downloading,
    Done
}

/*
 * Scene states, numbered from Nomal 0 to Into_Scene 3.
 */
namespace com.brabenor.game.fish
{
    public enum GameSceneState //线程状态枚举
    {
        Nomal,
        Scene_Fish,
        Waiting,
        Into_Scene
    }
}

namespace com.brabenor.cmd_fish
{
    /// <summary>
    /// Scripted fish scenes, numbered from 0 as the server and the treasure formations send them.
    /// </summary>
    public enum SceneKind
    {
        SCENE_1 = 0,
        SCENE_2,
        SCENE_3,
        SCENE_4,
        SCENE_5,
        SCENE_6,
        SCENE_7,
    }
}

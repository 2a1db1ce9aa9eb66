/*
 * Wires the settings view's three callbacks to the game UI manager. The two button-driven actions
 * play sound 39 of the V2_Normal group after forwarding, while the animation-end notice is passed
 * on with no sound.
 */
using com.brabenor.commonality;
using com.brabenor.ui;

public class GameSettingUIController : UIController<GameSettingUIView, GameUIManager>
{
    public GameSettingUIController(GameSettingUIView view, GameUIManager ui_game)
        : base(view, ui_game)
    {
        view.RegistCommonality(OpenCommonalityUI, ButtonOption, PlayAnimEnd);
    }

    void OpenCommonalityUI(CommonalityAction action)
    {
        GetManager().OpenCommonalityUI(action);
        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
    }

    void ButtonOption(GameUIBtnType type)
    {
        GetManager().ButtonOption(type);
        GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 39);
    }
    void PlayAnimEnd(bool open)
    {
        GetManager().SettingAnimPlayEnd(open);
    }
}

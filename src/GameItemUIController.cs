/*
 * Bridges the item bar view to the game UI manager. Every item state the view reports is forwarded
 * to the manager, and the three dantou states also record the view's switch button as the hint
 * focus target.
 */
using com.brabenor.ui;
using com.brabenor.game.fish;
using com.brabenor.commonality.inter;
using com.brabenor.commonality;

public class GameItemUIController : UIController<GameItemUIView, GameUIManager>
{
    GameItemUIView itemView;

    public GameItemUIController(GameItemUIView view, GameUIManager ui_game)
        : base(view, ui_game)
    {
        view.RegistFun(SetGameItemState);
        itemView = view;
    }
    void SetGameItemState(GameItemState state)
    {
        GetManager().SetGameItemState(state);
        if (state == GameItemState.DANTOU1 || state == GameItemState.DANTOU5 || state == GameItemState.DANTOU9)
        {
            HintUIView.lastFocusGameObject = itemView.getSwitchBtn();
        }
    }
}

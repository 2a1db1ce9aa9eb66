/*
 * Shows one slot tile in one of five display states, each with its own child object; switching
 * states through ShowOrHide activates only the child that state uses. The stored type picks sprite
 * names built from the "result_" prefix. SetType only records it, so a Show or animation call is
 * needed to display it. While rolling, Update scrolls a texture's UV rect each frame, and any
 * other state stops the scroll.
 */
using UnityEngine;
using com.brabenor.game.slot.game;
namespace com.brabenor.game.slot.ui
{
    public class Tile : MonoBehaviour
    {
        public enum TileState
        {
            rolling, show_type, play_anim1, play_anim2, show_gray,
        }

        [SerializeField]
        UISprite sprite;
        [SerializeField]
        UISprite sprite_border;


        [SerializeField]
        TweenPosition sprite_pos_tween;

        [SerializeField]
        UISprite sprite_gray;

        [SerializeField]
        UISpriteAnimation sprite_anim;

        [SerializeField]
        UITexture roll_texture;


        /// <summary>
        /// Stored result type; ShowTypeFake displays another type without changing it.
        /// </summary>
        int type = 0;

        private string sprite_name = "result_";
        TileState tile_state;

        Rect rect = new Rect();
        // Use this for initialization
        void Start()
        {
            sprite_pos_tween.enabled = false;

        }


        public void SetState(TileState state)
        {
            tile_state = state;
        }

        public int GetTileType()
        {
            return type;
        }

        public void SetType(int type)
        {
            this.type = type;
        }

        public void ShowTypeFake(int type_fake)
        {
            tile_state = TileState.show_type;
            ShowOrHide(tile_state);
            sprite.spriteName = sprite_name + type_fake.ToString();
        }

        public void ShowType()
        {
            tile_state = TileState.show_type;
            ShowOrHide(tile_state);
            sprite.spriteName = sprite_name + type.ToString();
        }

        public void ShowTypeTween()
        {
            ShowType();
            sprite_pos_tween.enabled = true;
            sprite_pos_tween.duration = 0.2f;
            sprite_pos_tween.ResetToBeginning();
            sprite_pos_tween.PlayForward();
        }

        public void PlaySpriteAnaim1(string border_name)
        {
            sprite_border.spriteName = border_name;
            // The border name is applied even when no animation component is assigned, but the
            // state and display stay unchanged in that case.
            if (sprite_anim)
            {
                tile_state = TileState.play_anim1;
                ShowOrHide(tile_state);
                // For type 3 this plays frames named with "result_3_2_" at 4 frames per second;
                // PlaySpriteAnaim2 uses "_3_" at 5.
                sprite_anim.namePrefix = (sprite_name + type.ToString() + "_2_");
                sprite_anim.framesPerSecond = 4;
                sprite_anim.loop = true;
                sprite_anim.ResetToBeginning();
                sprite_anim.Play();
            }
        }

        public void PlaySpriteAnaim2(string border_name)
        {
            sprite_border.spriteName = border_name;
            if (sprite_anim)
            {
                tile_state = TileState.play_anim2;
                ShowOrHide(tile_state);
                sprite_anim.namePrefix = (sprite_name + type.ToString() + "_3_");
                sprite_anim.framesPerSecond = 5;
                sprite_anim.loop = true;
                sprite_anim.ResetToBeginning();
                sprite_anim.Play();
            }
        }

        public void SetGray()
        {
            tile_state = TileState.show_gray;
            ShowOrHide(tile_state);
            // The gray sprite name for type 3 is "result_3_1".
            sprite_gray.spriteName = sprite_name + type.ToString() + "_1";
        }

        public void StartRoll()
        {
            tile_state = TileState.rolling;
            ShowOrHide(tile_state);
            // Random.Range on ints excludes the upper bound, so the start offset is one of 0.0 to
            // 0.9 in steps of 0.1.
            rect = new Rect(roll_texture.uvRect.x, Random.Range(0, 10) / 10.0f, 1, 1);
            roll_texture.uvRect = rect;
        }

        // Update is called once per frame
        void Update()
        {
            if (tile_state == TileState.rolling)
            {
                // The scroll step is per frame, not per second, so the scroll speed follows the
                // frame rate.
                rect.y += 0.1f;
                roll_texture.uvRect = rect;
            }
        }

        void ShowOrHide(TileState state)
        {
            // The animation child is toggled only when assigned; each other child is active only
            // in its own state.
            if (sprite_anim)
                sprite_anim.gameObject.SetActive(state == TileState.play_anim1 || state == TileState.play_anim2);
            roll_texture.gameObject.SetActive(state == TileState.rolling);
            sprite.gameObject.SetActive(state == TileState.show_type);
            sprite_gray.gameObject.SetActive(state == TileState.show_gray);
        }
    }
}

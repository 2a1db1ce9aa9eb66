using System;
using UnityEngine;

namespace com.brabenor.game.fish
{
    /// <summary>
    /// A gift bag dropped by the pirate: placed where the data says, showing the bag of its type,
    /// and handing the data back when its drop animation ends.
    /// </summary>
    public class DropGift : MonoBehaviour
    {
        [SerializeField]
        private UIPlayAnimationController ctl;
        [SerializeField]
        private UISprite bag;
        /// <summary>
        /// Bag sprite for each GiftBagType, by its number.
        /// </summary>
        [SerializeField]
        private string[] bag_sprites;

        private Action<GiftBagData> fun_anim_end;
        private GiftBagData data;

        public void Init(Action<GiftBagData> fun_anim_end, GiftBagData data)
        {
            this.fun_anim_end = fun_anim_end;
            this.data = data;
            transform.localPosition = data.position;
            transform.localEulerAngles = data.eulerangle;
            if (bag != null && bag_sprites != null && (int)data.type < bag_sprites.Length)
            {
                bag.spriteName = bag_sprites[(int)data.type];
            }
            if (ctl != null)
            {
                ctl.SetFinished(AnimEnd);
                ctl.Play(true, false);
            }
            else
            {
                AnimEnd();
            }
        }

        private void AnimEnd()
        {
            if (fun_anim_end != null)
            {
                fun_anim_end(data);
            }
        }
    }
}

/*
 * Shows a table hint and fades it out. FadeOut tweens the background over needTime and the label
 * over 0.3 seconds less, so with needTime 1 the text is gone at 0.7. When the background finishes,
 * the callback found by the name OnAnimationFinish restores both alphas and hides the view.
 */
using System;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.niuniu.common.ui
{
    [Serializable]
    public class UITableHintView : UIViewM
    {
        [SerializeField]
        private UILabel m_label_hint;

        [SerializeField]
        private UISprite m_sprite_BG;

        public void SetText(string text)
        {
            this.m_label_hint.text = text;
        }

        public void FadeOut(float needTime)
        {
            this.m_sprite_BG.alpha = 1f;
            var ta = TweenAlpha.Begin(this.m_sprite_BG.gameObject, needTime, 0f);
            ta.AddOnFinished(new EventDelegate(this, "OnAnimationFinish"));
            this.m_label_hint.alpha = 1f;
            TweenAlpha.Begin(this.m_label_hint.gameObject, needTime - 0.3f, 0f);
        }
        
        public void OnAnimationFinish()
        {
            this.m_sprite_BG.alpha = 1f;
            this.m_label_hint.alpha = 1f;
            Hide();
        }
       
    }
}

/*
 * Shows a text hint over a background sprite, fades both out, and keeps a flag for a lock hint.
 * When the background tween finishes, OnAnimationFinish restores full alpha and hides both
 * objects, so the next SetText starts fully opaque.
 */
using UnityEngine;
using System;
using com.brabenor.ui;

namespace com.brabenor.game.fish
{
    [Serializable]
    public class PlayerHintView : UIViewM
    {
        [SerializeField]
        UILabel m_label_hint;
        [SerializeField]
        UISprite m_sprite_BG;
        public bool show_lock_hint;
        [SerializeField]
        UISprite lock_hint_sprite;

        public enum PlayerHintType
        {
            lock_hint,
           
        }

        public void Init()
        {                                         
            m_label_hint.gameObject.SetActive(false);
            m_sprite_BG.gameObject.SetActive(false);
            lock_hint_sprite.gameObject.SetActive(false);
        }
        public void SetText(string text)
        {
            m_label_hint.gameObject.SetActive(true);
            m_sprite_BG.gameObject.SetActive(true);
            m_label_hint.text = text;
        }

        public void FadeOut(float needTime)
        {

            m_sprite_BG.alpha = 1;
            TweenAlpha ta = TweenAlpha.Begin(m_sprite_BG.gameObject, needTime, 0);
            // The finish callback is looked up by this method-name string, so renaming
            // OnAnimationFinish without updating the string stops the hide step.
            EventDelegate done = new EventDelegate(this, "OnAnimationFinish");

            ta.AddOnFinished(done);
            m_label_hint.alpha = 1;
            // The label fades 0.3 s sooner than the background. For example, needTime 1.0 gives
            // the label 0.7 s and the background 1.0 s.
            TweenAlpha.Begin(m_label_hint.gameObject, needTime - 0.3f, 0);
        }

        public void OnAnimationFinish()
        {
            m_sprite_BG.alpha = 1;
            m_label_hint.alpha = 1;
            m_label_hint.gameObject.SetActive(false);
            m_sprite_BG.gameObject.SetActive(false);
        }



        public void ShowHint(PlayerHintType type, bool active)
        {
            switch (type)
            {
				case PlayerHintType.lock_hint:
                    {
                        // Only the flag changes here; this method neither shows nor hides
                        // lock_hint_sprite.
                        show_lock_hint = active;
                        break;
                    }
            }
        }
    }
}

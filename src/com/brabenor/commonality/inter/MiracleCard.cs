/*
 * Drives one clickable card, identified by the index given in Init, reporting clicks and animation
 * events back to a MiracleCardUIView and passing face and background display to a MiracleBouns.
 * Init has to run first, since the click and animation handlers read view and index. Playing the
 * turn or disappear clip raises animation events that drive the view's next steps.
 */
using com.brabenor.commonality.inter;
using com.brabenor.tool;
using com.brabenor.ui;
using System;
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    [Serializable]
    public class MiracleCard : MonoBehaviour
    {
        [SerializeField]
        GameObject btn_click;
        [SerializeField]
        AnimEventCallback ae;
        [SerializeField]
        Animation animation;
        [SerializeField]
        MiracleBouns bouns;


        AnimationClip clip_turn;
        AnimationClip clip_disapear;

        MiracleCardUIView view;

        int index;

        /// <summary>
        /// The animation callback is registered only when ae is assigned, so without it the view
        /// never hears that a turn or disappear finished.
        /// </summary>
        public void Init(int index, AnimationClip clip_turn, AnimationClip clip_disapear,MiracleCardUIView view)
        {
            this.index = index;
            if (ae != null)
            {
                ae.Regist(OnAnimEvent);
            }
            this.clip_disapear = clip_disapear;
            this.clip_turn = clip_turn;
            UITool.RegistClickFun(btn_click, OnCardSelect);
            this.view = view;
        }

        private void OnCardSelect(GameObject go)
        {
            view.OnCardSelect(index);
        }

        private void OnAnimEvent(int obj)
        {
            // Code 1 reports the revealed face, and 3 hides the card before telling the view the
            // disappearance is over; 2 and any other code do nothing.
            switch (obj)
            {
                case 1:
                    view.OnTurnFace(index);
                    break;
                case 2:
                    break;
                case 3:
                    this.gameObject.SetActive(false);
                    view.OnDisappearOver();
                    break;
            }
        }
        public void TurnFaceStart()
        {
            // Both clips share one Animation component, so the clip is swapped in before each
            // Play.
            animation.clip = clip_turn;
            animation.Play();
        }
        public void TurnDisapear()
        {
            animation.clip = clip_disapear;
            animation.Play();
        }

        internal void ShowBackground(string background)
        {
            bouns.ShowBackground(background);

        }

        internal void TurnFace(string key1,string key2, int number,string card_face,bool is_award,bool show_real,UnityEngine.Color color_label)
        {
            bouns.TurnFace(key1, key2,number,card_face,show_real,color_label);
            // The award marker follows is_award after the face is drawn.
            bouns.ShowAward(is_award, false);
        }

        internal void Hide()
        {
            this.gameObject.SetActive(false);
        }

        internal void TurnFaceChip(string key, string key_chip, int number, string card_face, bool is_award,Color color)
        {
           bouns.TurnFaceChip(key,key_chip,number,card_face,color);
            bouns.ShowAward(is_award, false);
        }
    }
}

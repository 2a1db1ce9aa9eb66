/*
 * Announcement popup view: fills the title and text labels and turns button clicks into Event
 * values, which CallEvent passes to the controller's delegate. Clicks are ignored while anim_ctl
 * is playing, so a press during the opening animation does nothing.
 */
using System;
using UnityEngine;
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    class AnnoucementUIView : UIViewM
    {
        [SerializeField]
        UILabel label_title;
        [SerializeField]
        UILabel label_text;
        [SerializeField]
        GameObject btn_get;
        [SerializeField]
        GameObject btn_close;
        [SerializeField]
        GameObject btn_exercise;

        [SerializeField]
        UIPlayAnimationController anim_ctl;
        IUIUtil imp;
        public enum Event
        {
            Close = 0,
            Get = 1,
            Exercise = 2,
        }
        public AnnoucementUIView()
        {

        }
        void Start()
        {
            // Each button is optional in the prefab; an unassigned one is simply not wired.
            if (btn_get != null)
            {
                UITool.RegistClickFun(btn_get, OnGet);
            }
            if (btn_close != null)
            {
                // The close button is wired to OnGet, so closing raises Event.Get and takes the
                // same path as the get button.
                UITool.RegistClickFun(btn_close, OnGet);
            }
            if (btn_exercise)
            {
                UITool.RegistClickFun(btn_exercise, OnExercise);
            }
        }

        void OnExercise(GameObject go)
        {
            if (anim_ctl.Playing() == false)
            {
                CallEvent(Event.Exercise);
            }
        }

        void OnGet(GameObject go)
        {
            if (anim_ctl.Playing() == false)
            {
                CallEvent(Event.Get);
            }
        }
        public void SetAnnouncement(PayloadGameInfo.Annoucement an)
        {
            label_title.text = an.title;
            // Only the content goes through StringTool.Format; the title is shown as received.
            label_text.text = StringTool.Format(an.content);
        }
        internal void BindCommonality(IUIUtil imp)
        {
            this.imp = imp;
        }

        internal void PlayAnim()
        {
            // Show runs first so the view is visible when the animation starts.
            Show();
            anim_ctl.Play(true, false);
        }
    }
}

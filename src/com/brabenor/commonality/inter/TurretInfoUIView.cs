/*
 * This view is the turret detail popup: it shows the turret sprite, description, skill and
 * element, plus either an owned note, a price or a rich panel. Button clicks are raised as Close
 * or Buy events for the controller. Hover focus is stored when the popup opens and restored when
 * it closes, and UpdateInfo moves focus to the button that matters most. Each UpdateInfo call also
 * logs an analytics event chosen by the turret index.
 */
using UnityEngine;
using com.brabenor.ui;

namespace com.brabenor.commonality.inter
{
    [System.Serializable]
    public class TurretInfoUIView : UIViewM
    {
        [SerializeField]
        private UISprite sprite_turret;
        [SerializeField]
        private UILabel label_desc;
        [SerializeField]
        private UISprite sprite_skill;
        [SerializeField]
        private UILabel label_skill_name;
        [SerializeField]
        private UILabel label_price;
        [SerializeField]
        private UILabel label_info;
        [SerializeField]
        private UILabel label_element;
        [SerializeField]
        private UIPlayAnimation anim_ctl;
        [SerializeField]
        private GameObject btn_close;
        [SerializeField]
        private GameObject btn_buy;
        [SerializeField]
        private GameObject go_rich;
        [SerializeField]
        private UserDiamondInfo info;


        [SerializeField]
        private Color color_limted = Color.red;
        [SerializeField]
        private Color color_unlimited = Color.white;


        public enum Event
        {
            Close,
            Buy,
        }

        /// <summary>
        /// Remembers the UI element that had hover focus before the popup opened, so closing the
        /// popup can give focus back to it.
        /// </summary>
        private GameObject lastFocusGameObject;

        public void Awake()
        {
        }

        public void Start()
        {
            UITool.RegistClickFun(btn_close, OnCloseClick);
            UITool.RegistClickFun(btn_buy, OnBuyClick);
        }

        private void OnBuyClick(GameObject go)
        {
            CallEvent(Event.Buy);
        }

        /// <summary>
        /// Focus is restored only if the saved object is still active, and the field is cleared so
        /// an old object is never restored a second time.
        /// </summary>
        private void OnCloseClick(GameObject go)
        {
            CallEvent(Event.Close);
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);

            if (lastFocusGameObject != null && lastFocusGameObject.activeSelf)
            {
                UICamera.hoveredObject = lastFocusGameObject;
                lastFocusGameObject = null;
            }
        }

        private TurretSkillInfo[] turret_skills;
        /// <summary>
        /// Runs the same path as pressing the close button, so the event, the sound and the focus
        /// restore all still happen.
        /// </summary>
        public void closeBox(){
            OnCloseClick(btn_close);
		}

		/// <summary>
		/// The current hover target is saved before Show, so the popup's own buttons are never the
		/// thing that gets restored.
		/// </summary>
		public void ShowInfo() {
            if (UICamera.hoveredObject != null) {
                lastFocusGameObject = UICamera.hoveredObject;
            }
			Show();
			anim_ctl.Play (true,false);
		}

        /// <summary>
        /// Sets the hover target after a 0.2 second delay through a coroutine, which needs this
        /// component's GameObject to be active.
        /// </summary>
        public void resetFocusDelay(GameObject temp) {
            StartCoroutine(DelayToInvoke.DelayToInvokeDo(() =>
            {
                UICamera.hoveredObject = temp;
            }, 0.2f));
        }

        /// <summary>
        /// There are three layouts: owned shows the info label; not owned with rich shows the
        /// go_rich panel and no price; not owned without rich shows the price, coloured by
        /// buy_limited.
        /// </summary>
        internal void UpdateInfo(int index, bool buyed, int power, int price, string spname_turret, string desc, 
            string spname_skill, string skill_name, string info, bool rich, string element, bool buy_limited)
        {
            btn_buy.SetActive(!buyed);

            // An unowned turret moves focus to the buy button at once; an owned turret has no buy
            // button, so focus goes to close after the delay.
            if (!buyed)
            {
                UICamera.hoveredObject = btn_buy;
            }
            else {
                resetFocusDelay(btn_close);
            }

         
            if (!buyed)
            {
                label_info.gameObject.SetActive(false);
                if (rich)
                {
         
                    go_rich.SetActive(true);

                    label_price.gameObject.SetActive(false);
                }
                else
                {
                    go_rich.SetActive(false);

                    // This is always true inside the not-bought branch.
                    label_price.gameObject.SetActive(!buyed);
                    label_price.text = price.ToString();
                    label_price.color = buy_limited ? color_limted : color_unlimited;
                }
            }
            else
            {
                go_rich.SetActive(false);

                label_info.gameObject.SetActive(true);
                label_price.gameObject.SetActive(false);
                label_info.text = info;
            }
            AtlasDictionary.SetSprite(sprite_turret, spname_turret);
            label_desc.text = desc;
            label_skill_name.text = skill_name;
            sprite_skill.spriteName = spname_skill;
            label_element.text = element;

            //友盟统计
            if (index == 0)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jianongpao_pay);
            }
            else if (index == 1)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jiatelin_pay);

            }
            else if (index == 2)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Sanguangpao_pay);

            }
            else if (index == 3)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Jiguangpao_pay);

            }
            else if (index == 4)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Shoulijian_pay);

            }
            else if (index == 5)
            {
                YouMengStatistical.AnalyticsEvent(YouMengStatistical.AnalyticsEventType.Turret_Diancipao_pay);

            }
        }


    }
}

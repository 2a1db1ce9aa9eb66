/*
 * A bet option button. Regist shows the option's two numbers and rate, clears the amount and hooks
 * the click, which reports the option id to the registered callback and plays a sound. SetMoney
 * shows the amount staked on the option and swaps the button sprite depending on whether that
 * amount is positive.
 */
using System;
using UnityEngine;
using com.brabenor.FishRunning.config;
using com.brabenor.ui;

namespace com.brabenor.FishRunning.ui
{
    public class AmountButton : MonoBehaviour
    {
        [SerializeField]
        private UISprite btn_spr;
        [SerializeField]
        private UILabel label_rate;

        [SerializeField]
        private UILabel label_number;

        [SerializeField]
        private UILabel label_money;


        private RateData data;
        private Action<string> fun;

        #region 对外接口
        public void Regist(Action<string> fun, RateData data)
        {
            this.data = data;
            this.fun = fun;

            if (label_number)
                label_number.text = data.number_1 + "-" + data.number_2;

            if(label_rate)
                label_rate.text = "X" + data.rate;

            if (label_money)
                label_money.text = string.Empty;
            UITool.RegistClickFun(this.gameObject, Amount);
        }

        public void MoneyClear()
        {
            SetMoney(0);
        }

        public void SetMoney(int money)
        {
            money = MyMath.IntValueTest(money);
            if (label_money)
            {
                // When MyMath.GreaterThanTenThousand is true, the localized ten-thousand text is
                // appended to the converted value; zero or negative amounts leave the label empty.
                if (money > 0)
                    label_money.text = MyMath.ToChangTenThousand(money) + (MyMath.GreaterThanTenThousand(money) ? GlobalUI.instance.GetText("Ten_Thousand_Text") : string.Empty);
                else
                    label_money.text = string.Empty;
            }

            if (btn_spr)
            {
                if (money > 0)
                    btn_spr.spriteName = "zd-23";
                else
                    btn_spr.spriteName = "py-1";
            }
        }

        public string ID()
        {
            return data.id;
        }
        #endregion

        #region 内部接口

        private void Amount(GameObject go)
        { 
            // Regist must have run first, since data and fun are both used without checks.
            fun(data.id);
            GlobalObject.instance.PlaySound(SoundGroupType.FishRun, 0);
        }
        #endregion

    }
}

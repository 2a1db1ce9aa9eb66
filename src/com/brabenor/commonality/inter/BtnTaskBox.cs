/*
 * One reward box button with three visual states: claimable (apply shown), not yet claimable
 * (disable shown) and claimed (got marker). Init wires the apply button to a callback that
 * receives the box's index. SetState and SetGet drive the visuals, and once SetGet(true) has run,
 * SetState no longer changes anything.
 */
using UnityEngine;

namespace com.brabenor.commonality.inter
{
    public class BtnTaskBox:MonoBehaviour
    {
        public GameObject Btn_apply;
        public GameObject Btn_got;
        public GameObject Btn_disable;
        public UILabel label_bonus;
        System.Action<int> fun;
        bool isCanGet = false;
        bool isGet = false;
        int index = 0;
        public void Init(System.Action<int> fun,int index)
        {
            this.index = index;
            UIEventListener.Get(Btn_apply).onClick = OnBtnApply;
            this.fun = fun;
        }
        public void OnBtnApply(GameObject go)
        {
            // Clicks while not claimable are dropped, even if the apply button is active.
            if(isCanGet)
            {
                fun(index);
            }
        }
        public void SetState(bool isCanGet)
        {
            // A claimed box keeps its buttons as they were; SetGet itself does not hide apply or
            // disable.
            if(isGet)
            {
                return;
            }
            this.isCanGet = isCanGet;
            if(Btn_disable)
            {
                Btn_disable.SetActive(!isCanGet);
            }

            if (Btn_apply)
            {
                Btn_apply.SetActive(isCanGet);
            }
               
        }
        public void SetGet(bool isGet)
        {
            this.isGet = isGet;
            if (Btn_got)
            {
                Btn_got.SetActive(isGet);
            }
        }
        public void SetRmbBonus(int bonus)
        {
            // Negative bonuses leave the label's previous text untouched.
            if (label_bonus && bonus >= 0)
            {
                label_bonus.text = "" + bonus;
            }
        }
    }
}

/*
 * Unity component for one row of an account list. SetAccount stores the row's account and the two
 * callbacks, fills the label, and shows the delete button only when an account is given. It also
 * tints the background by row index. Start wires the select and delete buttons so that a click
 * invokes the stored callback with the row's account.
 */
using com.brabenor.ui;
using com.brabenor.commonality.protocol;

namespace com.brabenor.account
{
    public class AccountItem:UnityEngine.MonoBehaviour
    {

        [UnityEngine.SerializeField]
        UILabel label_id;

        [UnityEngine.SerializeField]
        UnityEngine.GameObject btn_select;

        [UnityEngine.SerializeField]
        UnityEngine.GameObject btn_delete;

        [UnityEngine.SerializeField]
        UISprite sprite_bg;

        [UnityEngine.SerializeField]
        UnityEngine.Color[] colors;

        Account account;

        OnSelect on_select;

        OnDelete on_delete;

        PayloadPayItemList.PayItem item;

        void Start()
        {
            UITool.RegistClickFun(this.btn_select, OnSelectClick);
            UITool.RegistClickFun(this.btn_delete, OnDeleteClick);
        }

        void OnSelectClick(UnityEngine.GameObject go)
        {
            // Passes the account given to SetAccount, which is null for an empty row.
            on_select.Invoke(this.account);
        }

        void OnDeleteClick(UnityEngine.GameObject go)
        {
            on_delete.Invoke(this.account);
        }

        void Update()
        {

        }

        /// <summary>
        /// Must run before either button is clicked, because the click handlers invoke the
        /// callbacks stored here.
        /// </summary>
        public void SetAccount(int index,Account account,OnSelect on_select,OnDelete on_delete)
        {
            this.on_select = on_select;
            this.on_delete = on_delete;

            this.account = account;
            if (account != null)
            {
                this.label_id.text = account.GetUserName();
                this.btn_delete.SetActive(true);
            }
            else
            {
                this.label_id.text = string.Empty;
                this.btn_delete.SetActive(false);
            }
            // The index wraps around the palette: with 2 colors, rows 0, 1 and 2 get colors 0, 1
            // and 0. An empty colors array makes the modulo throw.
            sprite_bg.color= colors[(index)%colors.Length];
        }

        public delegate void OnDelete(Account account);

        public delegate void OnSelect(Account account);
    }
}

/*
 * Container that shows one of three login panels for a platform, hides the others, and toggles an
 * overlay view. SetPlatform hides the overlay and picks a panel by PlatformLoginType. Account and
 * Account_One share the account panel, with the switch button hidden for Account_One, while MSDK
 * and Direct each get their own panel. Relogin hides the overlay and restarts login only for
 * Direct platforms.
 */
using System;
using com.brabenor.ui;
using com.brabenor.platform;
namespace com.brabenor.account
{
    [Serializable]
    public class LoginThirdUIView : UIViewM
    {
        [UnityEngine.SerializeField]
        LoginThirdAccountUIView view_account;

        [UnityEngine.SerializeField]
        LoginThirdMSDKUIView view_msdk;

        [UnityEngine.SerializeField]
        LoginThirdDirectUIView view_direct;


        [UnityEngine.SerializeField]
        UIViewM view_over_login;

        PlatformProcess platform;

        void Start()
        {
        }

        /// <summary>
        /// Hides only the account panel; the other panels keep their state until SetPlatform
        /// chooses one.
        /// </summary>
        public void Init(AccountUIManager ui)
        {
            this.view_account.Hide();
        }

        /// <summary>
        /// For a type outside these four, the platform is still stored and the overlay hidden, but
        /// no panel changes.
        /// </summary>
        internal void SetPlatform(PlatformProcess platform)
        {
            this.platform = platform;
            view_over_login.Hide();
            PlatformLoginType type= platform.GetPlatformLoginType();
            switch (type)
            {
                case PlatformLoginType.Account:
                    view_account.SetPlatform(platform, false);
                    Active(view_account);
                    break;
                case PlatformLoginType.Account_One:
                    view_account.SetPlatform(platform, true);
                    Active(view_account);
                    break;
                case PlatformLoginType.MSDK:
                    view_msdk.SetPlatform(platform);
                    Active(view_msdk);
                    break;
                case PlatformLoginType.Direct:
                    view_direct.SetPlatform(platform);
                    Active(view_direct);
                    break;
            }
        }

        /// <summary>
        /// Compares by reference, hiding every panel except the chosen one and then showing it.
        /// </summary>
        void Active(UIViewM view)
        {
            if (view_account != view)
            {
                view_account.Hide();
            }
            if (view_msdk != view)
            {
                view_msdk.Hide();
            }
            if (view_direct != view)
            {
                view_direct.Hide();
            }
            view.Show();
        }

        internal void ShowOverLogin()
        {
            view_over_login.Show();
        }

        internal void HideOverLogin()
        {
            view_over_login.Hide();
        }

        /// <summary>
        /// A null platform, meaning SetPlatform has not run yet, leaves only the overlay hidden.
        /// </summary>
        internal void Relogin()
        {
            view_over_login.Hide();
            if (this.platform != null)
            {
                PlatformLoginType type = this.platform.GetPlatformLoginType();
                if (type == PlatformLoginType.Direct)
                {
                    view_direct.Relogin();
                }
            }
        }
    }
}

/*
 * Holds one login's user name, password and type, plus a token and suggested nickname stored
 * through SetToken. SetGuest turns an existing record into the Gen type, which is the only type
 * IsGuest reports as a guest.
 */
using UnityEngine;

namespace com.brabenor.account
{
    public class Account
    {
        public enum AccountType
        {
            Reg,
            Gen,
            Third
        }

        private string user_name;
        private string password;
        private string token;
        private string sugg_nick;
        private AccountType type;

        public Account(string user_name, string password, AccountType type)
        {
            this.user_name = user_name;
            this.password = password;
            this.type = type;
        }

        public string GetUserName()
        {
            return user_name;
        }

        public string GetPWD()
        {
            return password;
        }

        internal void SetGuest(string user_name, string password)
        {
            this.user_name = user_name;
            this.password = password;
            this.type = AccountType.Gen;
        }

        internal void UpdatePassword(string password)
        {
            this.password = password;
        }

        internal bool IsGuest()
        {
            return type == AccountType.Gen;
        }

        /// <summary>
        /// The cast follows declaration order: Reg is 0, Gen is 1 and Third is 2. These integers
        /// are what AccountClient saves in the account file, so reordering the enum changes how
        /// saved lines load back.
        /// </summary>
        internal int GetAccountType()
        {
            return (int)type;
        }

        internal void SetToken(string token, string sugg_nick)
        {
            this.token = token;
            this.sugg_nick = sugg_nick;
        }

        internal string GetToken()
        {
            return this.token;
        }

        internal string GetSuggNick()
        {
            return sugg_nick;
        }
    }
}

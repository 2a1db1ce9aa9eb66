/*
 * Authentication request body of username, password and game. Serialize returns them in a new
 * dictionary under those three key names, as ISerializableJson requires.
 */
using System.Collections.Generic;
using com.brabenor.tool;
using com.brabenor.account;


 
namespace com.brabenor.account.protocol
{
    public partial class PayloadAuth: ISerializableJson
    {
        string username, password,game;

        public PayloadAuth(string username, string password,string game)
        {
            this.username = username;
            this.password = password;
            this.game = game;
        }

 

        /// <summary>
        /// Builds a fresh dictionary on each call; null fields are added as null values.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("username", username);
            dic.Add("password", password);
            dic.Add("game", game);
            return dic;
        }
    }
}

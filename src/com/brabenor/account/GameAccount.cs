/*
 * Data holder for the game-side profile passed to login callbacks. Each instance starts with its
 * own empty UserBag.
 */
using UnityEngine;
using com.brabenor.commonality;

namespace com.brabenor.account
{
    public class GameAccount
    {
        public int id;
        public string token;
        public string agent;
        public string nickname;
        public string avatar;
        public int sex;
        public string mobile;

        public UserBag user_bag;

        public GameAccount(int id, string token, string agent, string nickname, string avatar, int sex, string mobile)
        {
            this.id = id;
            this.agent = agent;
            this.token = token;
            this.nickname = nickname;
            this.avatar = avatar;
            this.sex = sex;
            this.mobile = mobile;
            this.user_bag = new UserBag();
        }

        public void AddBagAvatar(string p)
        {
            // Sets the current avatar and also records it in the bag, so the two always change
            // together.
            this.avatar = p;
            this.user_bag.AddAvatar(p);
        }

        public UserBag GetBag()
        {
            return user_bag;
        }
    }
}

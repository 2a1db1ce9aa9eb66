/*
 * Stores a player's unlocked avatar names and speaker count. InitAvatars replaces the whole list
 * with the given array as it is. AddAvatar adds a name only if it is not already there. GetAvatars
 * returns a new array, so callers cannot change the stored list through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.brabenor.commonality
{
    public class UserBag
    {
        private List<string> list_avatars;
        private int speaker;

        public UserBag()
        {
            list_avatars = new List<string>();
            speaker = 0;
        }

        /// <summary>
        /// 设置喇叭数量
        /// </summary>
        /// <param name="count"></param>
        public void SetSpeaker(int count)
        {
            this.speaker = count;
        }

        public int GetSpeaker()
        {
            return speaker;
        }

        /// <summary>
        /// 初始化头像
        /// </summary>
        /// <param name="avatars"></param>
        public void InitAvatars(string[] avatars)
        {
            // Clearing first makes this a full replacement rather than a merge, and any duplicates
            // in the input are kept.
            list_avatars.Clear();
            list_avatars.AddRange(avatars);
        }

        /// <summary>
        /// 增加头像
        /// </summary>
        /// <param name="avatar"></param>
        public void AddAvatar(string avatar)
        {
            if (list_avatars.Contains(avatar))
                return;
            list_avatars.Add(avatar);
        }

        internal string[] GetAvatars()
        {
            return list_avatars.ToArray();
        }
    }
}

using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 任务列表: the tasks, the day's liveness (p_act) and the liveness gift boxes taken (gifts,
    /// 1 = taken).
    /// </summary>
    public class PayloadTaskInfo : com.brabenor.tool.ISerializableJson
    {
        public class Task : com.brabenor.tool.ISerializableJson
        {
            public enum BONUS_TYPE
            {
                BONUS_TYPE_COIN = 1,
                BONUS_TYPE_DIAMOND = 2,
                BONUS_TYPE_LONGJING = 3,
            }

            public string id;
            public string name;
            public string desc;
            public int level;
            /// <summary>
            /// 0 in progress, 1 done but not claimed, 2 claimed.
            /// </summary>
            public int state;
            public int count;
            public int goal;
            public int bonus;
            public int bonus_type;
            public int act;

            public void Deserialize(Dictionary<string, object> dic)
            {
                id = (string)dic["id"];
                name = (string)dic["name"];
                desc = (string)dic["desc"];
                level = (int)dic["level"];
                state = (int)dic["state"];
                count = (int)dic["count"];
                goal = (int)dic["goal"];
                bonus = (int)dic["bonus"];
                bonus_type = (int)dic["bonus_type"];
                act = (int)dic["act"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 任务领奖结果: the award, the liveness gained and the task as it now stands.
        /// </summary>
        public class AwardAndTaskInfo : com.brabenor.tool.ISerializableJson
        {
            public int bonus;
            public int bonus_type;
            public int act;
            public Task taskInfo;

            public void Deserialize(Dictionary<string, object> dic)
            {
                bonus = (int)dic["bonus"];
                bonus_type = (int)dic["bonus_type"];
                act = (int)dic["act"];
                taskInfo = com.brabenor.tool.JsonConvert.Deserialize<Task>(dic["taskInfo"] as Dictionary<string, object>);
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public class TaskAwardReq : com.brabenor.tool.ISerializableJson
        {
            string id;

            public TaskAwardReq(string id)
            {
                this.id = id;
            }

            public Dictionary<string, object> Serialize()
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("id", id);
                return dic;
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 领取活跃度礼包, by box index.
        /// </summary>
        public class TaskGiftReq : com.brabenor.tool.ISerializableJson
        {
            int index;

            public TaskGiftReq(int index)
            {
                this.index = index;
            }

            public Dictionary<string, object> Serialize()
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("index", index);
                return dic;
            }

            public void Deserialize(Dictionary<string, object> dic)
            {
                throw new NotSupportedException();
            }
        }

        public class TaskGiftResult : com.brabenor.tool.ISerializableJson
        {
            public bool result;
            public PayloadUserMoney user_money;

            public void Deserialize(Dictionary<string, object> dic)
            {
                result = (bool)dic["result"];
                if (result)
                {
                    user_money = com.brabenor.tool.JsonConvert.Deserialize<PayloadUserMoney>(dic["user_money"] as Dictionary<string, object>);
                }
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// 任务完成通知, for the user it names.
        /// </summary>
        public class TaskDoneNotice : com.brabenor.tool.ISerializableJson
        {
            public int userid;

            public void Deserialize(Dictionary<string, object> dic)
            {
                userid = (int)dic["userid"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public List<Task> taskList;
        public int p_act;
        public int[] gifts;

        public void Deserialize(Dictionary<string, object> dic)
        {
            taskList = com.brabenor.tool.JsonConvert.Deserialize<Task>(dic["taskList"] as List<object>);
            p_act = (int)dic["p_act"];
            List<object> objs = dic["gifts"] as List<object>;
            gifts = new int[objs.Count];
            for (int i = 0; i < objs.Count; i++)
            {
                gifts[i] = (int)objs[i];
            }
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}

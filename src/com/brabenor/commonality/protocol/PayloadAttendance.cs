/*******
* 伪文件：Payload_Attendance.cs
*******/

using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 签到
    /// </summary>
    [System.Serializable]
    public class PayloadAttendance : com.brabenor.tool.ISerializableJson
    {
        /// <summary>
        /// The patch flag is the only data this request carries.
        /// </summary>
        private bool patch;
        public PayloadAttendance(bool patch )
        {
            this.patch = patch;
        }
        /// <summary>
        /// This type is only sent, never read back, so only Serialize is implemented.
        /// </summary>
        public void Deserialize(Dictionary<string, object> dic)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Produces a one-entry dictionary whose value is the flag as a boxed bool, for example
        /// {"patch": true}.
        /// </summary>
        public Dictionary<string, object> Serialize()
        {
            Dictionary<string, object> dic = new Dictionary<string,object>();
            dic.Add("patch", patch);
            return dic;
        }
    }
}

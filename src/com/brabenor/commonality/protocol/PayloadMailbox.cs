using System;
using System.Collections.Generic;

namespace com.brabenor.commonality.protocol
{
    /// <summary>
    /// 一页邮件
    /// </summary>
    public class PayloadMailbox : com.brabenor.tool.ISerializableJson
    {
        public class Mail : com.brabenor.tool.ISerializableJson
        {
            public int id;
            /// <summary>
            /// 0 message, 1 gift.
            /// </summary>
            public int type;
            /// <summary>
            /// 0 unread, 1 read.
            /// </summary>
            public int state;
            public string title;
            public string sender;
            public string content;
            public string send_at;
            /// <summary>
            /// Attachment text, empty for none.
            /// </summary>
            public string att;
            /// <summary>
            /// Row in the shown page, set by the mailbox view; not on the wire.
            /// </summary>
            public int index;

            public void Deserialize(Dictionary<string, object> dic)
            {
                id = (int)dic["id"];
                type = (int)dic["type"];
                state = (int)dic["state"];
                title = (string)dic["title"];
                sender = (string)dic["sender"];
                content = (string)dic["content"];
                send_at = (string)dic["send_at"];
                att = (string)dic["att"];
            }

            public Dictionary<string, object> Serialize()
            {
                throw new NotSupportedException();
            }
        }

        public List<Mail> mails;

        public void Deserialize(Dictionary<string, object> dic)
        {
            mails = com.brabenor.tool.JsonConvert.Deserialize<Mail>(dic["mails"] as List<object>);
        }

        public Dictionary<string, object> Serialize()
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Feedback panel that lists recent system messages and passes typed feedback to a callback.
 * InitData must run first: it creates the data list, builds a fixed pool of TrumpetMessage copies
 * under the view_sys table, wires the buttons, adds a default contact message when there is no
 * data, and hides the panel. New text enters through SetMessage, which appends to a capped list
 * and redraws. ShowMessage maps data entry i onto pool slot i and hides the remaining slots, and
 * the two scrollbars are kept mirrored by BarSysChange and BarSysCopyChange.
 */
using System;
using System.Collections.Generic;
using com.brabenor.commonality;
using com.brabenor.tool;
using com.brabenor.ui;
using UnityEngine;

namespace com.brabenor.fish.ui
{
    public class FeedBackUIView : UIViewM
    {
        //系统喇叭的显示操作区域
        #region SerializeField
        [SerializeField]
        private TrumpetMessage message;
        [SerializeField]
        private UITable view_sys;
        [SerializeField]
        private UIInput input;
        [SerializeField]
        private UIScrollBar bar_sys;
        [SerializeField]
        private UIScrollBar bar_sys_copy;
        [SerializeField]
        private GameObject btn_send;
        [SerializeField]
        private GameObject btn_close;
        #endregion

        /// <summary>
        /// Receives the trimmed feedback text from SendMessage.
        /// </summary>
        private Action<String> fun;
        private List<TrumpetMessage> sys_messages;
        /// <summary>
        /// Kept oldest first and capped at sys_message_show_num entries by both NewMessage and
        /// LoadAccess.
        /// </summary>
        private List<MessageData> sys_message_datas;
        [SerializeField]
        private int sys_message_show_num = 3;

        /// <summary>
        /// Storage file name and field separator used by LoadAccess and WriteAccess, whose lines
        /// take the form type|text.
        /// </summary>
        String file = "Feedback";
        char unicode = '|';

        public void InitData(Action<String> fun, String qq, String phone, String qq_group)
        {
            this.fun = fun;
            sys_message_datas = new List<MessageData>();
            InitMessage(MessageData.MessageType.Chat);
            InitMessage(MessageData.MessageType.System);
            UITool.RegistClickFun(btn_send, SendMessage);
            UITool.RegistClickFun(btn_close, Close);
            ShowMessage();
            ShowDefaultSysMessage(qq, phone, qq_group);
            Hide();
        }

        /// <summary>
        /// Runs only when no message is present. Null or empty inputs become empty strings, and a
        /// non-empty group gets four leading spaces. Example: phone P, qq Q, group G gives the
        /// prompt followed by "P", a newline, then "Q    G".
        /// </summary>
        void ShowDefaultSysMessage(String qq, String phone, string qq_group)
        {
            if (sys_message_datas.Count < 1)
            {
                phone = String.IsNullOrEmpty(phone) ? String.Empty : phone;
                qq = String.IsNullOrEmpty(qq) ? String.Empty : qq;
                qq_group = String.IsNullOrEmpty(qq_group) ? String.Empty : "    " + qq_group;
                String str = GlobalUI.instance.GetText("Official_Text_Prompt") + phone + "\n" + qq + qq_group;
                SetMessage(str, MessageData.MessageType.System);
            }
        }
        public void SetMessage(String text, MessageData.MessageType type)
        {
            NewMessage(text, type);
            ShowMessage();
        }

        //发送聊天消息
        private void SendMessage(GameObject go)
        {
            String txt = input.value.Trim();
            TestTool.Log("tag_global", "SendMessage()----" + txt);
            if (String.IsNullOrEmpty(txt))
            {
                if (GlobalUI.instance)
                {
                    GlobalUI.instance.com.ShowMessage("先输点啥再发送!");
                }
            }
            else
            {
                // The input is not cleared after sending; FeedbackHide is what clears it.
                fun(txt);
            }
        }

        //跳购买界面
        private void PayStore(SelectMessageBox box, bool b, params object[] objs)
        {
            // Opens the store on the icon tab only when confirmed; the box is destroyed in both
            // cases.
            if (b)
            {
                GlobalUI.instance.OpenCommonalityStore(StoreTag.icon);
            }
            box.Destroy();
        }
        private void CreateMessage(String text, MessageData.MessageType type)
        {
            // A copy is parented to the table and added to the pool only for System. Copies start
            // hidden and stay hidden until ShowMessage assigns data to their slot.
            GameObject go = UnityEngine.Object.Instantiate(message.gameObject) as GameObject;
            TrumpetMessage mess = go.GetComponent<TrumpetMessage>();
            switch (type)
            {
                case MessageData.MessageType.System:
                    go.transform.parent = view_sys.transform;
                    mess.SetMessage(text, false);
                    sys_messages.Add(mess);
                    break;
                default:
                    break;
            }
            // Setting transform.parent keeps the world transform, so the local values are reset
            // afterwards to place the copy at the table origin with unit scale, whatever the
            // template's transform is.
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            mess.Hide();
        }
        private void InitMessage(MessageData.MessageType type)
        {
            // The pool size is fixed at this point; later changes to sys_message_show_num do not
            // add or remove slots.
            int num = sys_message_show_num;
            switch (type)
            {
                case MessageData.MessageType.System:
                    sys_messages = new List<TrumpetMessage>();
                    break;
                default:
                    break;
            }
            for (int i = 0; i < num; i++)
            {
                CreateMessage(String.Empty, type);
            }
        }
        /// <summary>
        /// Keeps a sliding window. With a cap of 3, [a, b, c] plus d becomes [b, c, d]. Types other
        /// than System are ignored.
        /// </summary>
        private void NewMessage(String text, MessageData.MessageType type)
        {
            switch (type)
            {
                case MessageData.MessageType.System:
                    if (sys_message_datas.Count >= sys_message_show_num)
                    {
                        sys_message_datas.RemoveAt(0);
                    }
                    sys_message_datas.Add(new MessageData(text, type));
                    break;
                default:
                    break;
            }
        }
        private void ShowMessage()
        {
            // Slots past the data count are hidden. A null slot or null data entry is skipped and
            // keeps whatever it showed before.
            int sys_num = sys_message_datas.Count;

            for (int i = 0; i < sys_messages.Count; i++)
            {
                TrumpetMessage m = sys_messages[i];
                if (m == null) { continue; }
                if (i < sys_num)
                {
                    MessageData mpd = sys_message_datas[i];
                    if (mpd == null) { continue; }
                    String txt = mpd.GetText();
                    m.Show();
                    m.SetMessage(txt, false);
                }
                else
                {
                    m.Hide();
                }
            }
            Reposition();
            // The bar is set to 1 only while it is visible, that is when its alpha is above zero.
            if (bar_sys && bar_sys.alpha > 0f)
            {
                bar_sys.value = 1f;
            }
        }
        /// <summary>
        /// Reads the lines backwards so the last lines of the file win. With a cap of 3 and lines
        /// a, b, c, d, it collects d, c, b, and Reverse then gives b, c, d, oldest first. Lines
        /// with fewer than two fields or with empty text are skipped, and a non-numeric type field
        /// makes int.Parse throw.
        /// </summary>
        private void LoadAccess()
        {
            String str = FileAccess.ReadFileString(this.file);
            if (String.IsNullOrEmpty(str))
            {
                return;
            }
            String[] strs = str.Split('\n');
            for (int i = strs.Length - 1; i >= 0; i--)
            {
                String[] s = strs[i].Split(unicode);
                if (s.Length < 2 || (s.Length >= 2 && String.IsNullOrEmpty(s[1])))
                {
                    continue;
                }
                String txt = s[1];
                MessageData.MessageType type = (MessageData.MessageType)int.Parse(s[0]);
                switch (type)
                {
                    case MessageData.MessageType.System:
                        if (sys_message_datas.Count < sys_message_show_num)
                        {
                            sys_message_datas.Add(new MessageData(txt, type));
                        }
                        break;
                    default:
                        break;
                }
            }
            sys_message_datas.Reverse();
        }
        /// <summary>
        /// Writes the entries oldest first as type|text, joined by newlines with no trailing
        /// newline, which is the form LoadAccess reads back.
        /// </summary>
        private void WriteAccess()
        {
            String str = String.Empty;
            for (int i = 0; i < sys_message_datas.Count; i++)
            {
                str += ((int)sys_message_datas[i].GetMessageType()) + unicode.ToString() + sys_message_datas[i].GetText();
                if (i != sys_message_datas.Count - 1)
                {
                    str += "\n";
                }
            }
            TestTool.Log("tag_global", "write trumpetmessage: sys_num=" + sys_message_datas.Count + "     " + str);
            FileAccess.WriteFileString(file, str);
        }


        //关闭调反馈界面
        public void FeedbackHide()
        {
            // Clearing the input before hiding makes the panel open empty the next time.
            ClearInputText();
            Hide();
        }
        private void Close(GameObject go)
        {
            FeedbackHide();
            GlobalObject.instance.PlaySound(SoundGroupType.V2_Normal, 40);
        }
        private void ClearInputText()
        {
            if (input)
            {
                input.value = String.Empty;
            }
        }
        //输入框：值改变事件
        public void InputTextChange()
        {
            // Newlines are stripped on every change. At 50 or more characters a limit message is
            // shown, but the text itself is not shortened here.
            input.value = input.value.Replace("\n", String.Empty);
            if (input.value.Length >= 50)
            {
                GlobalUI.instance.com.ShowMessage(GlobalUI.instance.GetText("Feedback_Text_Upper_Limit"));
            }
        }

        public void BarSysChange()
        {
            // The copy shows the inverse position with the same bar size, so bar_sys at 0.25 gives
            // the copy 0.75. BarSysCopyChange maps the value back but leaves barSize alone.
            bar_sys_copy.value = 1f - bar_sys.value;
            bar_sys_copy.barSize = bar_sys.barSize;
        }
        public void BarSysCopyChange()
        {
            bar_sys.value = 1f - bar_sys_copy.value;
        }
        public void Reposition()
        {
            view_sys.Reposition();
        }
    }
}

/*
 * Runs a panel of turret skin slots that opens and closes with an animation and lets the player
 * swap the equipped skin. The animation state moves from Close to Playing to Open and back, with
 * OpenEnd and CloseEnd called by name when a clip finishes. Choosing a skin while the panel is
 * open stores the choice and starts the close. CloseEnd then notifies the caller, swaps levels in
 * ChangeTurretSkin and redraws all slots through ResumeSkin, putting unlocked levels first and
 * sorting each group in ascending level order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.brabenor.game.fish
{
    public class TurretSkinManager : MonoBehaviour
    {
        [SerializeField]
        private TurretSkin[] skin_data;
        [SerializeField]
        private UIPlayAnimation anim;
        /// <summary>
        /// The level currently equipped, 0 after InitSkin; ChangeTurretSkin hands this value to the
        /// slot of the newly chosen level.
        /// </summary>
        private int curr_level;
        TurretSkin.SkinData next_skindata;
        private Action<TurretSkin.SkinData, bool> anim_event;
        private AnimState anim_state;
        private char unicode_1 = '|';
        private char unicode_2 = ',';
        internal void InitSkin(Action<TurretSkin.SkinData> fun, Action<TurretSkin.SkinData, bool> anim_event)
        {
            this.anim_event = anim_event;
            curr_level = 0;
            anim_state = AnimState.Close;
            if (skin_data != null)
            {
                int len = skin_data.Length;
                for (int i = 0; i < len; i++)
                {
                    var set = skin_data[i];
                    // Slots are numbered from 1 in array order and start locked and hidden.
                    int level = i + 1;
                    set.InitData(fun, level);
                    set.SetSkinSprite(level);
                    set.SetLock(true);
                    set.Hide();
                }
                // Deactivates every slot whose level is not -1, then marks the first seven as
                // unlocked; any slots beyond seven keep the lock value a new SkinData has.
                ShowTurretSkin(-1);
                ResumeSkin("1111111");
            }
        }
        internal void SetTurretSkinPos(Transform trans,int chairid)
        {
            if (trans)
            {
                this.transform.localPosition = trans.localPosition;
                // Chairs 2 and 3 get the panel turned 180 degrees about y and each slot turned to
                // (0, 180, 180); other chairs copy the anchor's rotation and reset the slots to
                // zero rotation.
                if (chairid == 2 || chairid == 3)
                {
                    var euler=trans.localEulerAngles;
                    euler.y = 180;
                    this.transform.localEulerAngles = euler;
                    SetTurretSkinPos(new Vector3(0, 180, 180));
                }
                else
                {
                    this.transform.localEulerAngles = trans.localEulerAngles;
                    SetTurretSkinPos(Vector3.zero);
                }
            }
        }
        private void SetTurretSkinPos(Vector3 vect3)
        {
            if (skin_data != null)
            {
                for (int i = 0, e = skin_data.Length; i < e; i++)
                {
                    var set = skin_data[i];
                    if (set)
                    {
                        set.transform.localEulerAngles = vect3;
                    }
                }
            }
        }
        internal void OpenTurretSkin()
        {
            if (anim_state == AnimState.Close)
            {
                anim_state = AnimState.Playing;              
                // With -1 this activates every slot that has data, so all of them are visible
                // while the open clip plays.
                HideTurretSkin(-1);              
                anim.clipName = "open_turretskin_anim";
                // Reuses the first finished-callback entry, so repeated plays do not stack
                // callbacks.
                if (anim.onFinished.Count > 0)
                {
                    anim.onFinished[0] = new EventDelegate(this, "OpenEnd");
                }
                else
                {
                    anim.onFinished.Add(new EventDelegate(this, "OpenEnd"));
                }
                anim.Play(true, false);
            }
        }       
        internal void ShowTurretSkin(int show_level)
        {
            if (skin_data != null)
            {
                for (int i = 0, e = skin_data.Length; i < e; i++)
                {
                    var set = skin_data[i];
                    if (set.skin_data != null)
                    {
                        // Passing -1 hides every slot whose level is not -1; slots without data
                        // are left as they are.
                        set.gameObject.SetActive(set.skin_data.level == show_level);
                    }
                }
            }
        }
        internal void HideTurretSkin(int hide_level)
        {
            if (skin_data != null)
            {
                for (int i = 0, e = skin_data.Length; i < e; i++)
                {
                    var set = skin_data[i];
                    if (set.skin_data != null)
                    {
                        set.gameObject.SetActive(!(set.skin_data.level == hide_level));
                    }
                }
            }
        }
        private void CloseTurretSkin()
        {
            if (anim_state == AnimState.Open)
            {
                anim_state = AnimState.Playing;
                anim.clipName = "close_turretskin_anim";
                if (anim.onFinished.Count > 0)
                {
                    anim.onFinished[0] = new EventDelegate(this, "CloseEnd");
                }
                else
                {
                    anim.onFinished.Add(new EventDelegate(this, "CloseEnd"));
                }
                anim.Play(true, false);
            }
        }
        internal void SelectTurretSkin(TurretSkin.SkinData data)
        {
            // Ignored unless the panel is fully open, so a choice made while a clip plays is
            // dropped.
            if (anim_state == AnimState.Open)
            {
                next_skindata = data;
                CloseTurretSkin();
            }
        }
        internal void ChangeTurretSkin(int level)
        {
            if (skin_data != null)
            {
                int len = skin_data.Length;
                string status = string.Empty;
                for (int i = 0; i < len; i++)
                {
                    var set = skin_data[i].skin_data;
                    // Example: with level 2 equipped and level 5 chosen, the slot showing 5 takes
                    // level 2 and is unlocked, so the old skin returns to the list. The status
                    // string then records one digit per slot, 1 for unlocked.
                    if (level == set.level)
                    {
                        set.level = curr_level;
                        set.islock = false;
                    }
                    status += (set.islock ? 0 : 1).ToString();
                }
                curr_level = level;
                ResumeSkin(status);
            }
        }
        public enum AnimState
        {
            Open,
            Playing,
            Close
        }
        internal AnimState CurrAnimState
        {
            get { return anim_state; }
        }
        internal void ResumeSkin(string info)
        {
            if (skin_data == null)
                return;
            List<TurretSkin.SkinData> lock_data = new List<TurretSkin.SkinData>();
            List<TurretSkin.SkinData> unlock_data = new List<TurretSkin.SkinData>();
            // Each character maps to the slot at the same index: '0' locks it, any other digit
            // unlocks it, and a non-digit makes int.Parse throw.
            char[] states = info.ToCharArray();
            for (int i = 0; i < skin_data.Length; i++)
            {
                // Fresh records are built, so sorting reorders only these copies and not the
                // slots' own data.
                TurretSkin.SkinData data = new TurretSkin.SkinData();
                data.level = skin_data[i].skin_data.level;
                if (states.Length > i)
                {
                    data.islock = int.Parse(states[i].ToString()) == 0 ? true : false;
                }
                if (data.islock)
                {
                    lock_data.Add(data);
                }
                else
                {
                    unlock_data.Add(data);
                }
            }

            // One running index is shared by both calls, so unlocked levels fill the first slots
            // and locked ones fill the rest.
            int index = 0;
            SkinDataSort(ref unlock_data);
            SkinDataSort(ref lock_data); 
            SetTurretSkin(ref index, unlock_data);          
            SetTurretSkin(ref index, lock_data);
        }

        private void SkinDataSort(ref List<TurretSkin.SkinData> skindatas)
        {
            //从小到大排序
            for (int i = 0, e = skindatas.Count; i < e; i++)
            {
                for (int j = i + 1; j < e; j++)
                {
                    TurretSkin.SkinData skindata1 = skindatas[i];
                    TurretSkin.SkinData skindata2 = skindatas[j];
                    if (skindata1.level > skindata2.level)
                    {
                        skindatas[i] = skindata2;
                        skindatas[j] = skindata1;                         
                    }
                }
            }
        }
        private void SetTurretSkin(ref int index, List<TurretSkin.SkinData> data)
        {
            if (skin_data != null)
            {
                int data_length = data.Count;
                int skin_data_length = skin_data.Length;
                for (int i = 0; i < data_length; i++)
                {
                    // Stops once every slot is filled, so any extra records are ignored.
                    if (index >= skin_data_length)
                    {
                        break;
                    }                  
                    skin_data[index].SetSkinSprite(data[i].level);
                    skin_data[index].SetLock(data[i].islock);
                    index++;
                }
            }
        }
         
        private void OpenEnd()
        {
            anim_state = AnimState.Open;
            // Signals that opening has finished, with no skin selected.
            anim_event(null, true);
        }
        private void CloseEnd()
        {
            anim_state = AnimState.Close;
            ShowTurretSkin(-1);
            // The caller is told before the swap. next_skindata is not cleared, so it still holds
            // the last choice afterwards.
            anim_event(next_skindata, false);
            if (next_skindata != null)
            {
                ChangeTurretSkin(next_skindata.level);
            }
        }
    }
}

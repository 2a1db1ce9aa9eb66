/*
 * Shows the marker object for a hand rank and plays that rank's sound. ShowBull uses the rank's
 * integer value as an index into one of two marker arrays, picked by the result type. It keeps the
 * shown marker in m_currentObj so the next ShowBull or Hide can turn it off. Awake hides the
 * entries of m_BullObject when the component loads.
 */
using UnityEngine;
using com.brabenor.niuniu.common;
using com.brabenor.tool;

public class UIPokerResult : MonoBehaviour
{
    //牛牛跳动
    public GameObject[] m_BullObject;
    public GameObject[] m_BullObject_player;

    private GameObject m_currentObj;

    /// <summary>
    /// Null slots are skipped, and m_BullObject_player entries keep whatever active state they have
    /// in the scene.
    /// </summary>
    void Awake() {
        for (int i = 0; i < m_BullObject.Length; ++i) {
            if (m_BullObject[i] != null) {
                m_BullObject[i].SetActive(false);
            }
        }
    }

    public void ShowBull(PokerGroup.Deck deck, PorkerResultType type = PorkerResultType.none)
    {
        int num = (int)deck;
        // The range check uses m_BullObject's length. A rank outside it returns at once, so the
        // old marker stays visible and no sound plays.
        if (num < 0 || num >= m_BullObject.Length) return;

        // The previous marker is hidden first so only the newest one shown here stays on.
        if (m_currentObj != null)
            m_currentObj.SetActive(false);
       
        switch(type)
        {
            case PorkerResultType.playerwin:
            case PorkerResultType.none:
            case PorkerResultType.banker:
            case PorkerResultType.win:
                m_currentObj = m_BullObject[num];
                if (m_currentObj != null)
                    m_currentObj.SetActive(true);
                break;
            // Losing types take the marker at the same index from m_BullObject_player. A type
            // matched by no case shows nothing, but the sound below still plays.
            case PorkerResultType.playerlose:
            case PorkerResultType.loss:
                m_currentObj = m_BullObject_player[num];
                if (m_currentObj != null)
                    m_currentObj.SetActive(true);
                break;
        }
        PlaySound(deck);
    }

    public void PlaySound(PokerGroup.Deck deck)
    {
        // Each listed rank has its own clip in the Zhajinhua sound group; any other rank plays
        // nothing.
        switch (deck)
        {
            case PokerGroup.Deck.None:
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/niu1");
                break;
             case PokerGroup.Deck.Duizi:
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/niu2");
                break;
            case PokerGroup.Deck.Shunzi:
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/niu3");
                break;
            case PokerGroup.Deck.Tonghua:
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/niu4");
                break;
            case PokerGroup.Deck.TonghuaShun:
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/niu5");
                break;
            case PokerGroup.Deck.Baozi:
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/niu6");
                break;
            case PokerGroup.Deck.BaoziSS:
                GlobalObject.instance.sound.PlaySound(SoundGroupType.Zhajinhua, "ZJH/niu7");
                break;
            default:
                break;
        }
    }

    public void Hide()
    {
        if (m_currentObj != null)
            m_currentObj.SetActive(false);
    }
}

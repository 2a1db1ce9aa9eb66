/*
 * Positions a coin sprite along a straight path as shared progress advances, and labels it with a
 * coin amount. SetPath must run before UpdatePostion, which reads the stored start, end and delay.
 */
using System;
using UnityEngine;

public class CoinFlowObject : MonoBehaviour
{
    [SerializeField]
    private String[] sprite_name;
    [SerializeField]
    private UISprite sprite;
    [SerializeField]
    private UILabel label;
    private float delay;
    private Vector3 start;
    private Vector3 end;
    private bool hide_end;
    public void SetPath(Vector3 start, Vector3 end, float delay, bool hide_end)
    {
        this.start = start;
        this.end = end;
        this.delay = delay;
        this.hide_end = hide_end;
    }

    public void SetType(CoinFlowType type, int i, int depth)
    {
        // Applies only when both widgets are set and exactly five sprite names exist, because the
        // type value indexes that array.
        if (label && sprite && sprite_name.Length == 5)
        {
            sprite.spriteName = sprite_name[(int)type];
            sprite.depth = depth;
            String text = StringTool.GetCoinText(i, false).Replace("万", "W");
            label.text = text;
            label.depth = depth + 1;
        }
    }

    public static String GetBetText(int coin)
    {
        String str = string.Empty;
        // Picks the largest unit the amount reaches: 25000 gives 2.5万, 1500 gives 1.5千 and 300
        // gives 3百.
        if (coin >= 10000)
        {
            float x = coin * 0.0001f;
            str = String.Format("{0}万", x.ToString());
        }
        else if (coin >= 1000)
        {
            float x = coin * 0.001f;
            str = String.Format("{0}千", x.ToString());
        }
        else
        {
            float x = coin * 0.01f;
            str = String.Format("{0}百", x.ToString());
        }
        return str;
    }

    public void UpdatePostion(float t)
    {
        // Subtracting delay offsets when this coin starts, so with delay 0.3 and t 0.8 it sits
        // halfway along its path; while the result is zero or below, the coin stays hidden.
        float x = t - delay;
        if (x >= 1)
        {
            if (hide_end)
            {
            }
        }
        else if (x <= 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            transform.position = Vector3.Lerp(start, end, x);
        }
    }

    void Start()
    {

    }

    void Update()
    {
    }

}

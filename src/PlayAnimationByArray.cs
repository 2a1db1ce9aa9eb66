/*
 * Plays sprite animation from the datas clips, one clip at a time, with curr_frame_ as the clip
 * index. SetFrameData copies a clip's sprites, FPS and Loop into fields and shows its first sprite
 * through the renderer that ResetSpriteTexture finds. Update advances at most one sprite per 1/FPS
 * seconds and counts a loop on each wrap. Once Loop wraps are reached, playback stops and SetState
 * destroys or hides the GameObject according to the clip's flags.
 */
using UnityEngine;
using System;
using com.brabenor.game.fish;

[System.Serializable]
public class ByArrayData
{
    public string name;
    public Sprite[] frame;

    public bool IsHode;
    public int FPS = 30;
    /// <summary>
    /// -1 repeats forever; any other value is the number of wraps before playback stops.
    /// </summary>
    public int Loop = -1;
    /// <summary>
    /// Checked before IsHode, so with both set the GameObject is destroyed, not hidden.
    /// </summary>
    public bool IsDestroy=true;
}
public class PlayAnimationByArray : MonoBehaviour
{
    public ByArrayData[] datas;
    [System.NonSerialized]
    public UnityEngine.Sprite[] Frame;
    [SerializeField]
    private bool isAutoPlay;

    [SerializeField]
    private bool isTextureSize = true;
    private int FPS = 30;
    private int CurrentFrameCount = 0;
    private int Loop = -1;
    private int CurrentLoopCount = 0;
    private bool isPlay = false;
    private float TimeElapsed;
    private int curr_frame_ = 0;
    private UnityEngine.SpriteRenderer mUnitySprite;
    private UI2DSpriteIG mNguiSprite;

    void Start()
    {
        // Shows Frame[0], then the call below moves straight to Frame[1].
        SetFrameData();
        RenderFrameTexture();
        if (isAutoPlay)
        {
            isPlay = true;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isPlay)
        {
            TimeElapsed += Time.deltaTime;
            if (TimeElapsed >= 1f / FPS)
            {
                // The timer is zeroed rather than reduced by one interval, so at FPS 30 with 0.05
                // s frames each Update advances one sprite, giving 20 per second.
                TimeElapsed = 0f;
                RenderFrameTexture();
            }
            // Example: with 4 sprites and Loop 1, ticks show indices 1, 2 and 3, then wrap to 0
            // with CurrentLoopCount 1, and playback stops there.
            if (CurrentLoopCount >= Loop && Loop != -1)
            {
                isPlay = false;
                SetState();
            }
        }
    }
    void SetState()
    {
        if (curr_frame_ >= datas.Length)
        {
            return;
        }
        ByArrayData curr_data = datas[curr_frame_];
        if (curr_data.IsDestroy)
        {
            GameObject obj = gameObject;
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        else if (curr_data.IsHode)
        {
            GameObject obj = gameObject;
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }
    void RenderFrameTexture()
    {
        if (Frame == null || Frame.Length == 0) return;

        CurrentFrameCount++;
        if (CurrentFrameCount >= Frame.Length)
        {
            CurrentFrameCount = 0;
            CurrentLoopCount++;
        }
        if (mUnitySprite != null)
        {
            mUnitySprite.sprite = Frame[CurrentFrameCount];
        }
        else if (mNguiSprite != null)
        {
            mNguiSprite.nextSprite = Frame[CurrentFrameCount];
        }
    }
    private void SetFrameData()
    {
        if (curr_frame_ >= datas.Length)
        {
            isPlay = false;
            return;
        }
        ByArrayData data = datas[curr_frame_];
        if (data.frame.Length < 1)
        {
            isPlay = false;
            return;
        }
        Frame = data.frame;
        FPS = data.FPS;
        Loop = data.Loop;
        ResetSpriteTexture();
    }
    private void ResetSpriteTexture()
    {
        // Renderers are looked up once; with neither present the component disables itself so
        // Update stops.
        if (mUnitySprite == null && mNguiSprite == null)
        {
            mUnitySprite = GetComponent<UnityEngine.SpriteRenderer>();
            mNguiSprite = GetComponent<UI2DSpriteIG>();
            if (mUnitySprite == null && mNguiSprite == null)
            {
                enabled = false;
                return;
            }
        }
        // With both renderers present this picks UI2DSpriteIG, while RenderFrameTexture prefers
        // the SpriteRenderer.
        if (mNguiSprite == null)
        {
            mUnitySprite.sprite = Frame[CurrentFrameCount];
            return;
        }
        mNguiSprite.nextSprite = Frame[CurrentFrameCount];
        if (isTextureSize)
        {
            mNguiSprite.SetDimensions(mNguiSprite.mainTexture.width, mNguiSprite.mainTexture.height);
        }
    }
    /// <summary>
    /// 获取帧速
    /// </summary>
    public float GetFPS
    {
        get { return FPS; }
    }

    /// <summary>
    /// 判断是否播放
    /// </summary>
    public bool IsPlay()
    {
        return isPlay;
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        Play(0);
    }
    /// <summary>
    /// Restarts clip index from its first sprite; SetFrameData turns playback off again for an
    /// out-of-range index or an empty clip.
    /// </summary>
    public void Play(int index)
    {
        isPlay = true;
        curr_frame_ = index;
        CurrentFrameCount = 0;
        CurrentLoopCount = 0;
        SetFrameData();
    }
    public void ResetToPlay()
    {
        Play(curr_frame_);
    }
    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        isPlay = false;
    }
}

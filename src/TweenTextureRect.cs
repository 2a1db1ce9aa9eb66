using UnityEngine;

/// <summary>
/// Tweens the uvRect of the UITexture on the same object from one rectangle to another.
/// </summary>
public class TweenTextureRect : UITweener
{
    public Rect from = new Rect(0f, 0f, 1f, 1f);
    public Rect to = new Rect(0f, 0f, 1f, 1f);

    private UITexture texture;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (texture == null) texture = GetComponent<UITexture>();
        if (texture == null) return;
        texture.uvRect = new Rect(Mathf.Lerp(from.x, to.x, factor), Mathf.Lerp(from.y, to.y, factor),
            Mathf.Lerp(from.width, to.width, factor), Mathf.Lerp(from.height, to.height, factor));
    }
}

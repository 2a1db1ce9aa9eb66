/*
 * Extends the NGUI UI2DSprite with helpers that size the widget from its main texture. Awake sets
 * the widget to the texture's pixel size, and the scale helpers multiply those pixel sizes and
 * round to whole pixels.
 */
using UnityEngine;

namespace com.brabenor.game.fish
{
    public class UI2DSpriteIG : UI2DSprite
    {
        protected override void Awake()
        {
            base.Awake();
            SetDimensions(mainTexture.width, mainTexture.height);
        }

        public virtual void SetColor(Color _color)
        {
            color = _color;
        }

        public void setScale(float scale)
        {
            // A 128-pixel wide texture at scale 0.5 gives width 64; at 0.3 it gives 38.4, rounded
            // to 38.
            width = Mathf.RoundToInt(mainTexture.width * scale);
            height = Mathf.RoundToInt(mainTexture.height * scale);
        }

        public void setScaleX(float scale)
        {
            width = Mathf.RoundToInt(mainTexture.width * scale);
        }

        public void setScaleY(float scale)
        {
            height = Mathf.RoundToInt(mainTexture.height * scale);
        }

        public void setWidth(int _width)
        {
            if (width != _width)
            {
                width = _width;
            }
        }

        public void setHeight(int _height)
        {
            if (height != _height)
            {
                height = _height;
            }
        }
    }
}

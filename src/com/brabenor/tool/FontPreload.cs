/*
 * Warms font textures ahead of use: each inspector-configured entry asks its font to render every
 * character of a text asset at a set size and style. Request runs the entries in array order and
 * logs before and after.
 */
using System;
using UnityEngine;

namespace com.brabenor.tool
{
    public class FontPreload:MonoBehaviour
    {
        private string tag_preload="txt_preload";
        [Serializable]
        private class FontData
        {
            [SerializeField]
            private Font font;
            [SerializeField]
            private int size;
            [SerializeField]
            private FontStyle style;
            [SerializeField]
            private TextAsset txt;
            public void Request()
            {
                // Adds these glyphs to the font's dynamic texture so text using them can draw
                // without generating them later.
                font.RequestCharactersInTexture(txt.text,size,style);
            }
        }
        [SerializeField]
        private FontData[] preloads;

        public void Request()
        {
            TestTool.Log(tag_preload, "preload start:");
            for (int i = 0; i < preloads.Length; i++)
            {
                preloads[i].Request();
            }
            TestTool.Log(tag_preload, "preload load:");
        }

    }
}

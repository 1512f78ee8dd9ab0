// Stand-in for TextMesh Pro (TMPro), not its code: a text keeps its string, colour and font asset; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : Object
    {
        public Font sourceFontFile;

        /// <summary>
        /// Only records the source font; TextMesh Pro also builds an atlas texture and material.
        /// </summary>
        public static TMP_FontAsset CreateFontAsset(Font font)
        {
            return new TMP_FontAsset { sourceFontFile = font };
        }
    }

    public class TextMeshProUGUI : Component
    {
        public string text;
        public Color color;
        public TMP_FontAsset font;
    }
}

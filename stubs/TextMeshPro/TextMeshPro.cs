// Stand-in for TextMeshPro (TMPro): text components holding their text, plus the text/page info the game reads.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        // The blank font asset of the stand-in has every character.
        public bool HasCharacters(string text, out List<char> missingCharacters) { missingCharacters = new List<char>(); return true; }
    }

    public struct TMP_PageInfo { public int firstCharacterIndex, lastCharacterIndex; }

    public class TMP_TextInfo
    {
        public int characterCount, pageCount;
        public TMP_PageInfo[] pageInfo;
    }

    public class TextContainer
    {
        public float width = 20, height = 5;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>No layout here: a page holds at most this many characters, broken after the last white space before the limit.</summary>
        public const int PageLength = 150;
        [SerializeField] string m_text = "";
        TMP_TextInfo info;
        static readonly TMP_FontAsset BlankFont = ScriptableObject.CreateInstance<TMP_FontAsset>();
        public TMP_FontAsset font = BlankFont; // a scene's texts each have a font
        public Material fontMaterial;
        public int maxVisibleCharacters = 99999;

        public virtual string text { get => m_text; set { m_text = value ?? ""; info = null; } }
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
        public void SetText(string text) => this.text = text;
        /// <summary>
        /// Unlike TextMeshPro, no mesh is built here; this only drops the cached text info, so the
        /// next textInfo read counts the pages again.
        /// </summary>
        public void ForceMeshUpdate() => info = null;
        public TMP_TextInfo GetTextInfo(string text) { this.text = text; return textInfo; }

        // Every character counts (rich-text tags too), so the counts index the string itself.
        public TMP_TextInfo textInfo
        {
            get
            {
                if (info != null) return info;
                var s = m_text;
                var pages = new List<TMP_PageInfo>();
                for (int first = 0; first < s.Length || pages.Count == 0;)
                {
                    int last = s.Length - 1;
                    if (s.Length - first > PageLength)
                    {
                        last = first + PageLength - 1;
                        int ws = s.LastIndexOfAny(new[] { ' ', '\n', '\t' }, last, PageLength);
                        if (ws > first) last = ws;
                    }
                    pages.Add(new TMP_PageInfo { firstCharacterIndex = first, lastCharacterIndex = last });
                    first = last + 1;
                }
                return info = new TMP_TextInfo { characterCount = s.Length, pageCount = pages.Count, pageInfo = pages.ToArray() };
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        public TextContainer textContainer { get; } = new TextContainer();
    }
}

// Stand-in for TextMeshPro (TMPro): text components like UI Text, with textInfo's links taken from the text's <link> tags.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Only Normal and Italic, with TMP's values; TMP's FontStyles has more, such as Bold.
    /// </summary>
    [Flags] public enum FontStyles { Normal = 0, Italic = 2 }
    public enum TMP_VertexDataUpdateFlags { All = 255 }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected FontStyles m_fontStyle;
        TMP_TextInfo info;

        public virtual string text { get => m_text; set { if (m_text == value) return; m_text = value ?? ""; info = null; } }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        /// <summary>The characters, links and vertex colours of the current text, made again when the text changes.</summary>
        public TMP_TextInfo textInfo => info ??= new TMP_TextInfo(this);
        /// <summary>Nothing is drawn: the vertex colours stay in textInfo.</summary>
        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public struct TMP_LinkInfo
    {
        internal string id;
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        public string GetLinkID() => id;
    }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex;
        public int materialReferenceIndex;
        public int underlineVertexIndex;
        internal Rect box;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        const float FontSize = 36f;
        public TMP_LinkInfo[] linkInfo;
        public TMP_CharacterInfo[] characterInfo;
        public TMP_MeshInfo[] meshInfo;

        /// <summary>Reads the text as TMP does: rich-text tags are not characters, a link spans the characters between
        /// &lt;link="id"&gt; and &lt;/link&gt;. Characters are set in lines of fixed-width boxes from the rect's top left.</summary>
        internal TMP_TextInfo(TMP_Text text)
        {
            var chars = new List<TMP_CharacterInfo>();
            var links = new List<TMP_LinkInfo>();
            var open = new Stack<TMP_LinkInfo>();
            var rect = text.rectTransform.rect;
            float x = rect.xMin, y = rect.yMax - FontSize;
            int visible = 0;
            var s = text.text;
            for (int i = 0; i < s.Length; i++)
            {
                int end = s[i] == '<' ? s.IndexOf('>', i) : -1;
                if (end > 0)
                {
                    var tag = s.Substring(i + 1, end - i - 1).Trim();
                    if (tag.StartsWith("link=")) open.Push(new TMP_LinkInfo { id = tag.Substring(5).Trim('"', '\''), linkTextfirstCharacterIndex = chars.Count });
                    else if (tag == "/link" && open.Count > 0)
                    {
                        var link = open.Pop();
                        link.linkTextLength = chars.Count - link.linkTextfirstCharacterIndex;
                        links.Add(link);
                    }
                    i = end;
                    continue;
                }
                var c = s[i];
                if (c == '\n' || x > rect.xMin && x + FontSize / 2 > rect.xMax) { x = rect.xMin; y -= FontSize; }
                var shown = !char.IsWhiteSpace(c);
                // materialReferenceIndex and underlineVertexIndex stay 0 here, matching the single
                // meshInfo entry built below, where TMP can have one entry per material.
                chars.Add(new TMP_CharacterInfo { isVisible = shown, vertexIndex = shown ? 4 * visible++ : 0, box = new Rect(x, y, FontSize / 2, FontSize) });
                if (c != '\n') x += FontSize / 2;
            }
            linkInfo = links.OrderBy(l => l.linkTextfirstCharacterIndex).ToArray();
            // Sized to the characters exactly, while TMP's arrays can be longer than
            // textInfo.characterCount, which this stub lacks.
            characterInfo = chars.ToArray();
            meshInfo = new[] { new TMP_MeshInfo { colors32 = Enumerable.Repeat((Color32)text.color, 4 * visible).ToArray() } };
        }
    }

    public static class TMP_TextUtilities
    {
        /// <summary>The index in textInfo.linkInfo of the link whose characters hold the screen point, or -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(text.rectTransform, position, camera, out var local);
            var info = text.textInfo;
            for (int i = 0; i < info.linkInfo.Length; i++)
                for (int c = 0; c < info.linkInfo[i].linkTextLength; c++)
                    if (info.characterInfo[info.linkInfo[i].linkTextfirstCharacterIndex + c].box.Contains(local)) return i;
            return -1;
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] UnityEngine.Events.UnityEvent<int> m_OnValueChanged = new UnityEngine.Events.UnityEvent<int>();

        public List<OptionData> options { get => m_Options; set => m_Options = value; }
        public UnityEngine.Events.UnityEvent<int> onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>Clamped to the options; a change fires onValueChanged.</summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        public void ClearOptions() { m_Options.Clear(); m_Value = 0; }
        public void AddOptions(List<string> options) => m_Options.AddRange(options.Select(o => new OptionData(o)));
    }
}

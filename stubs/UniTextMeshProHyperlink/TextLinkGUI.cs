// Stand-in for UniTextMeshProHyperlink (TextLinkGUI): the <link> tags of a TextMeshPro text, stepped through and clicked.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniTextMeshProHyperlink
{
    public class TextLinkGUI : MonoBehaviour, IPointerClickHandler
    {
        public Action<string> Action;
        private int selectedIndex;

        public void OnSelectIndex(bool isUp)
        {
            int linkCount = GetComponent<TMP_Text>().textInfo.linkInfo.Length;
            selectedIndex = Mathf.Clamp(selectedIndex + (isUp ? -1 : 1), 0, Mathf.Max(linkCount - 1, 0));
        }

        // A pointer click takes the link under the pointer; a click without one (the game's submit) takes the selected link.
        public void OnPointerClick(PointerEventData eventData)
        {
            var text = GetComponent<TMP_Text>();
            int index = eventData == null ? selectedIndex : TMP_TextUtilities.FindIntersectingLink(text, eventData.position, null);
            if (index >= 0 && index < text.textInfo.linkInfo.Length)
                Action?.Invoke(text.textInfo.linkInfo[index].GetLinkID());
        }
    }
}

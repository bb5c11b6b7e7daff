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
            int linkCount = GetComponent<TMP_Text>().textInfo.linkCount;
            selectedIndex = Mathf.Clamp(selectedIndex + (isUp ? -1 : 1), 0, Mathf.Max(linkCount - 1, 0));
        }

        // Nothing is drawn to hit: a click takes the selected link.
        public void OnPointerClick(PointerEventData eventData)
        {
            TMP_TextInfo textInfo = GetComponent<TMP_Text>().textInfo;
            if (selectedIndex < textInfo.linkCount)
                Action?.Invoke(textInfo.linkInfo[selectedIndex].GetLinkID());
        }
    }
}

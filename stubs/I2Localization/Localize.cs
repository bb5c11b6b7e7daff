// Stand-in for I2 Localization's Localize component: shows its term's translation in the Text or TMP_Text beside it.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;
        public string mTermSecondary = string.Empty;

        public string Term { get => mTerm; set => SetTerm(value); }
        public string SecondaryTerm { get => mTermSecondary; set => SetTerm(null, value); }

        private void OnEnable()
        {
            OnLocalize();
        }

        public void SetTerm(string primary)
        {
            SetTerm(primary, null);
        }

        public void SetTerm(string primary, string secondary)
        {
            if (!string.IsNullOrEmpty(primary)) mTerm = primary;
            if (!string.IsNullOrEmpty(secondary)) mTermSecondary = secondary;
            OnLocalize(true);
        }

        // A term no source holds leaves the text as it is.
        public void OnLocalize(bool Force = false)
        {
            string translation = LocalizationManager.GetTranslation(mTerm);
            if (translation == null) return;
            var tmpText = GetComponent<TMP_Text>();
            if (tmpText != null) tmpText.text = translation;
            var text = GetComponent<Text>();
            if (text != null) text.text = translation;
        }
    }
}

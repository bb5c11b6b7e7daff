using Com.TheFallenGames.OSA.Core;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace _TorroVia.CoffeeTalk2.ChatLog
{
    /// <summary>
    /// The views of one chat log line: the content bar (name, text, balloon) and, if the item has one, the speaker's icon.
    /// The barista's lines stand on the right, the others' on the left; a line by the same speaker as the one before shows no name or icon.
    /// </summary>
    public class ChatLogListItemViewsHolder : BaseItemViewsHolder
    {
        private TG_ChatLogContentBarUI contentBarUI;
        private Image characterImage;

        public override void CollectViews()
        {
            base.CollectViews();

            contentBarUI = root.GetComponent<TG_ChatLogContentBarUI>();
            root.GetComponentAtPath("CharacterImage", out characterImage);
        }

        public void UpdateView(ChatLogListItemModel model)
        {
            contentBarUI.SetText(model.SameAsPrevious ? "" : model.CharacterName, model.StoryText, model.CharacterNameColor);
            contentBarUI.SetAlignmentLayout(model.IsBarista ? TextAnchor.UpperRight : TextAnchor.UpperLeft);
            contentBarUI.ChangeChatBallonImageColor(model.ChatBalloonColor);

            if (characterImage)
            {
                characterImage.sprite = model.CharacterSprite;
                characterImage.gameObject.SetActive(model.CharacterSprite != null && !model.SameAsPrevious);
            }
        }
    }
}

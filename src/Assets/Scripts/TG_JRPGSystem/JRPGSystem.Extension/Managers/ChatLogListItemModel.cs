using UnityEngine;

namespace _TorroVia.CoffeeTalk2.ChatLog
{
    /// <summary>
    /// One line of the chat log: who spoke, what, and how it is drawn.
    /// </summary>
    public class ChatLogListItemModel
    {
        public string CharacterName { get; set; }
        public string StoryText { get; set; }
        public Color ChatBalloonColor { get; set; }
        public Color CharacterNameColor { get; set; }
        public Sprite CharacterSprite { get; set; }
        public bool IsBarista { get; set; }
        public bool SameAsPrevious { get; set; }

        /// <summary>True until the line's item has been sized to its text.</summary>
        public bool HasPendingSizeChange { get; set; } = true;
    }
}

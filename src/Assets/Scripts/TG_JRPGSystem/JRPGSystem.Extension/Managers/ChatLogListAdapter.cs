/*
 * An OSA list whose items are sized to their text through a flag on each model. When an item is
 * shown with the flag set, its views are marked for rebuild and a twin pass is scheduled. When OSA
 * reports the new height, the flag is cleared. FixSizeOnOpen sets the flag on every item and
 * refreshes, so every item is measured again.
 */
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.CustomParams;
using Com.TheFallenGames.OSA.DataHelpers;

namespace _TorroVia.CoffeeTalk2.ChatLog
{
    /// <summary>
    /// The chat log's list: a line for every line of dialogue said so far, in order.
    /// Lines are added while the log is closed, so their sizes are worked out again when it opens.
    /// </summary>
    public class ChatLogListAdapter : OSA<BaseParamsWithPrefab, ChatLogListItemViewsHolder>
    {
        private SimpleDataHelper<ChatLogListItemModel> _data;

        public SimpleDataHelper<ChatLogListItemModel> Data
        {
            get
            {
                // The helper is built lazily, on the first read of Data, with Init run first so
                // the adapter is set up before the helper is built on it.
                if (_data == null)
                {
                    Init();
                    _data = new SimpleDataHelper<ChatLogListItemModel>(this);
                }
                return _data;
            }
        }

        public void FixSizeOnOpen()
        {
            for (int i = 0; i < Data.Count; i++)
            {
                Data[i].HasPendingSizeChange = true;
            }

            Refresh();
        }

        protected override ChatLogListItemViewsHolder CreateViewsHolder(int itemIndex)
        {
            var viewsHolder = new ChatLogListItemViewsHolder();
            viewsHolder.Init(_Params.ItemPrefab, _Params.Content, itemIndex);
            return viewsHolder;
        }

        protected override void UpdateViewsHolder(ChatLogListItemViewsHolder newOrRecycled)
        {
            var model = Data[newOrRecycled.ItemIndex];
            newOrRecycled.UpdateView(model);

            if (model.HasPendingSizeChange)
            {
                newOrRecycled.MarkForRebuild();
                // The flag stays set after this; only the height report that follows the twin pass
                // clears it.
                ScheduleComputeVisibilityTwinPass(true);
            }
        }

        protected override void OnItemHeightChangedPreTwinPass(ChatLogListItemViewsHolder viewsHolder)
        {
            base.OnItemHeightChangedPreTwinPass(viewsHolder);
            Data[viewsHolder.ItemIndex].HasPendingSizeChange = false;
        }
    }
}

/*
 * Shows a recycling scroll list of story items (built on OSA) whose data comes from a
 * SimpleDataHelper of StoriesModel. A views holder is created for each visible slot and wired to
 * click and select handlers, then refilled from the model at its current ItemIndex each time it is
 * reused. Each model's HasPendingSizeChange flag tracks size changes: a reset or viewport resize
 * sets it, UpdateViewsHolder acts on it by scheduling a rebuild, and
 * OnItemHeightChangedPreTwinPass clears it. The scroll methods record the target index and, after
 * a DOTween delayed call, select that item's main button if it is visible.
 */
using System;
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.CustomParams;
using Com.TheFallenGames.OSA.DataHelpers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace _TorroVia.CoffeeTalk2
{
    public class SosmedStoriesListAdapter : Com.TheFallenGames.OSA.Core.OSA<StoriesAdapterParams, StoriesViewsHolder>
    {
        /// <summary>
        /// Created in Awake and nulled in OnDestroy. Handlers index it by a holder's ItemIndex, so
        /// its count must match the count given to OSA.
        /// </summary>
        public SimpleDataHelper<StoriesModel> Data { get; set; }
        
        public event Action<StoriesViewsHolder, StoriesModel> MainButtonClickEvent;
        public event Action<StoriesViewsHolder, StoriesModel> LikeButtonClickEvent;
        
        /// <summary>
        /// Serialized, so it shows in the Inspector. Each ScrollTo or SmoothScrollTo overwrites it
        /// with the requested index, without clamping.
        /// </summary>
        [SerializeField]
        private int _selectedIndex;

        public int SelectedIndex => _selectedIndex;

        protected override void Awake()
        {
            // When inactive or disabled, Awake returns early, so Data stays null and base.Awake
            // does not run.
            if (!gameObject.activeInHierarchy || !enabled) return;

            // IMPORTANT: This 'Data' property should be initialized here,
            // in Awake(), so that the proper Count number of items is known by the OSA mechanism BEFORE the UnityEngine.Start() calls.
            Data = new SimpleDataHelper<StoriesModel>(this);

            Init();
            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Data = null;
            Debug.Log("SosmedStoriesListAdapter destroy");
        }

        /// <summary>
        /// This is called initially, as many times as needed to fill the viewport, 
        /// and anytime the viewport's size grows, thus allowing more items to be displayed
        /// </summary>
        protected override StoriesViewsHolder CreateViewsHolder(int itemIndex)
        {
            var viewsHolder = new StoriesViewsHolder();
            viewsHolder.Init(_Params.ItemPrefab, _Params.Content, itemIndex);

            // Navigation is a struct, so it is copied, changed and assigned back. Mode None stops
            // Unity's automatic keyboard or gamepad navigation from this button.
            var nav = viewsHolder.MainButton.navigation;
            nav.mode = Navigation.Mode.None;
            viewsHolder.MainButton.navigation = nav;
            // The lambdas capture the holder, not an index. Because holders are recycled, each
            // handler reads ItemIndex at click time and so acts on whatever item the holder shows
            // then.
            viewsHolder.MainButton.onClick.AddListener(() => OnMainButtonClicked(viewsHolder));
            viewsHolder.LikeButton.onClick.AddListener(() => OnLikeButtonClicked(viewsHolder));
            viewsHolder.ButtonScriptComp.SelectEvent += () => OnSelected(viewsHolder);
            viewsHolder.ButtonScriptComp.PointerEnterEvent += () => OnSelected(viewsHolder);
            
            return viewsHolder;
        }
        
        protected override void OnItemHeightChangedPreTwinPass(StoriesViewsHolder viewsHolder)
        {
            base.OnItemHeightChangedPreTwinPass(viewsHolder);
            // Clearing the flag here stops the next UpdateViewsHolder for this item from
            // requesting another rebuild.
            var model = Data[viewsHolder.ItemIndex];
            model.HasPendingSizeChange = false;
        }
        
        /// <summary>
        /// This is where the job of populating the item's views should be done.
        /// </summary>
        /// <param name="newOrRecycled">The views holder, guaranteed to exist. If a new one needs to be created, it's already done at this point</param>
        protected override void UpdateViewsHolder(StoriesViewsHolder newOrRecycled)
        {
            var model = Data[newOrRecycled.ItemIndex];
            newOrRecycled.UpdateView(model, _Params);

            // For example, after a reset every model is flagged, so each item bound afterwards is
            // marked for rebuild and a twin pass is scheduled to measure its real size.
            if (model.HasPendingSizeChange)
            {
                newOrRecycled.MarkForRebuild();
                ScheduleComputeVisibilityTwinPass(true);
            }
        }
        
        protected override void OnItemIndexChangedDueInsertOrRemove(StoriesViewsHolder shiftedViewsHolder, int oldIndex, bool wasInsert, int removeOrInsertIndex)
        {
            base.OnItemIndexChangedDueInsertOrRemove(shiftedViewsHolder, oldIndex, wasInsert, removeOrInsertIndex);

            // Items shifted by an insert or remove may sit at new positions, so visibility and
            // sizes are recomputed.
            ScheduleComputeVisibilityTwinPass(true);
        }
        
        protected override void RebuildLayoutDueToScrollViewSizeChange()
        {
            // The flags are set before the base rebuild, so any views holder updated during that
            // rebuild sees them.
            SetAllModelsHavePendingSizeChange();
            base.RebuildLayoutDueToScrollViewSizeChange();
        }
        
        public override void ChangeItemsCount(ItemCountChangeMode changeMode, int itemsCount, int indexIfInsertingOrRemoving = -1, bool contentPanelEndEdgeStationary = false, bool keepVelocity = false)
        {
            // Only RESET flags every model; inserts and removes are handled through
            // OnItemIndexChangedDueInsertOrRemove.
            if (changeMode == ItemCountChangeMode.RESET)
            {
                SetAllModelsHavePendingSizeChange();
            }
            
            base.ChangeItemsCount(changeMode, itemsCount, indexIfInsertingOrRemoving, contentPanelEndEdgeStationary, keepVelocity);
        }

        public override bool SmoothScrollTo(int itemIndex, float duration, float normalizedOffsetFromViewportStart = 0,
            float normalizedPositionOfItemPivotToUse = 0, Func<float, bool> onProgress = null, Action onDone = null, bool overrideCurrentScrollingAnimation = false)
        {
            // Returns false without scrolling when the list is empty. A null Data passes this
            // check.
            if (Data != null && Data.Count <= 0)
                return false;

            _selectedIndex = itemIndex;
            // The delay is the scroll duration plus two frames; with 0.5 s at 60 fps that is about
            // 0.533 s. The callback reads _selectedIndex when it fires, so a later scroll call
            // changes which item gets selected.
            DOVirtual.DelayedCall(duration + Time.deltaTime * 2, () =>
            {
                GetItemViewsHolderIfVisible(_selectedIndex)?.MainButton.Select();   
            }, true);
            return base.SmoothScrollTo(itemIndex, duration, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse, onProgress, onDone, overrideCurrentScrollingAnimation);
        }
        
        public override void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart = 0,
            float normalizedPositionOfItemPivotToUse = 0)
        {
            if (Data != null && Data.Count <= 0)
                return;

            _selectedIndex = itemIndex;
            base.ScrollTo(itemIndex, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse);
            // The two-frame delay lets OSA position the target first. If the target is still not
            // visible, nothing is selected.
            DOVirtual.DelayedCall(Time.deltaTime * 2, () =>
            {
                var selectedItemViewsHolder = GetItemViewsHolderIfVisible(_selectedIndex);
                selectedItemViewsHolder?.MainButton.Select();
            }, true);
        }

        private void SetAllModelsHavePendingSizeChange()
        {
            for (int i = 0; i < Data.Count; i++)
            {
                var model = Data[i];
                model.HasPendingSizeChange = true;
            }
        }

        private void OnMainButtonClicked(StoriesViewsHolder storiesViewsHolder)
        {
            var storiesModel = Data[storiesViewsHolder.ItemIndex];
            // The notification is cleared and redrawn before the event is raised, so listeners see
            // the updated model.
            storiesModel.IsNotificationActive = false;
            storiesViewsHolder.UpdateNotification(storiesModel);
            MainButtonClickEvent?.Invoke(storiesViewsHolder, storiesModel);
        }
        
        private void OnSelected(StoriesViewsHolder storiesViewsHolder)
        {
            var storiesModel = Data[storiesViewsHolder.ItemIndex];
            var notifActive = storiesModel.IsNotificationActive;
        }
        
        private void OnLikeButtonClicked(StoriesViewsHolder storiesViewsHolder)
        {
            var storiesModel = Data[storiesViewsHolder.ItemIndex];
            // The like status is flipped on the model first; UpdateLikeStatus then redraws from it
            // and listeners receive the new value.
            storiesModel.LikeStatus = !storiesModel.LikeStatus;
            var notifActive = storiesModel.IsNotificationActive;
            
            storiesViewsHolder.UpdateLikeStatus(storiesModel, _Params);
            LikeButtonClickEvent?.Invoke(storiesViewsHolder, storiesModel);
        }
    }
}

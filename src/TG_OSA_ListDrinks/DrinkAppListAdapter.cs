using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.DataHelpers;
using Com.TheFallenGames.OSA.Util;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Com.TheFallenGames.OSA.CustomParams;
using UnityEngine.UI;
using System;
using frame8.Logic.Misc.Other.Extensions;

namespace _TorroVia.CoffeeTalk2.Smartphone.DrinkApp
{
    public class DrinkAppListAdapter : OSA<BaseParamsWithPrefab, DrinkAppListItemViewsHolder>
    {
        // Helper that keeps track of the items and notifies the adapter when changes occur - its methods trigger the adapter's Refresh and ResetItems methods appropriately
        // We extended the class and called it "Data" just for convenience, letting us write "Data.Count" etc, instead of "_Params.data.Count". Same goes for the Items list below
        public FilterableDataHelper<DrinkAppListItemModel> Data { get; private set; }

        public List<DrinkAppListItemModel> unlockedData = new List<DrinkAppListItemModel>();
        public List<DrinkAppListItemModel> lockedData = new List<DrinkAppListItemModel>();
        private FitterViewsHolder _Fitter;

        [SerializeField] int _selectedIndex = 0;

        public TG_Static.Ingredients filterIngredient = TG_Static.Ingredients.none;

        public int SelectedIndex { get => _selectedIndex; }

        public static Vector2 sizeDeltaOri;

        #region OSA implementation
        /// <summary>
        /// Skipped while inactive or disabled. Data must exist before Init and base.Awake, and the
        /// order here guarantees that.
        /// </summary>
        protected override void Awake()
        {
            if (!gameObject.activeInHierarchy || !enabled)
                return;

            // The helper receives this adapter so that its insert, remove and reset calls refresh
            // the list on their own.
            Data = new FilterableDataHelper<DrinkAppListItemModel>(this, true);

            // Calling this initializes internal data and prepares the adapter to handle item count changes
            Init();

            base.Awake();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Once destroyed, Data is null and no data-manipulation method below may be called.
            unlockedData = null;
            lockedData = null;
            Data = null;

            Debug.Log("DrinkAppListAdapter destroy");
        }

        public void ClearData()
        {
            // The old helper and its items are dropped, leaving an empty list with no filtering
            // criteria set.
            Data = new FilterableDataHelper<DrinkAppListItemModel>(this, true);

        }

        // This is called by the base adapter before the first CreateViewsHolder call, or before any operation that involves creation of items
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // The fitter is used only to measure an item's expanded height from a model, so
            // visible holders are never disturbed.
            _Fitter = new FitterViewsHolder(_Params);

            _Fitter.Init(_Params.ItemPrefab, _Params.Viewport);
        }

        // This is called anytime a previously invisible item become visible, or after it's created
        // Here you create a new ViewsHolder (in our case, if the recycle bin is empty) and set it up with the item's data
        // Note however that ViewsHolders should not be manually created; Instead, their 'Root' GameObject should be, 
        // and they're then initialized with that GameObject.
        // For the most basic ViewsHolder class (BaseItemViewsHolder), its 'root' field is what you must assign with the created object, whereas for other classes (e.g EnhancedItemViewsHolder), a different (but similar)
        // mechanism is present. The rule of thumb is: 
        // For ViewsHolders that have the 'root' field public, assign it, otherwise override and implement 'CreateViews'.
        protected override DrinkAppListItemViewsHolder CreateViewsHolder(int itemIndex)
        {
            var instance = new DrinkAppListItemViewsHolder();
            instance.Init(_Params.ItemPrefab, _Params.Content, itemIndex);
            // Every created holder routes its button press back to this adapter.
            instance.onButtonClick = OnButtonClickAct;
            return instance;
        }

        void OnButtonClickAct(DrinkAppListItemViewsHolder itemViews)
        {

            // This is reached when user presses an item's description button
            int itemIndex = itemViews.ItemIndex;
            DrinkAppListItemModel model_pressed = Data[itemIndex];


            // Measuring happens now, but the resize is applied after a short delay.
            float newSize = UpdateAndGetModelExpandedSize(model_pressed);


            // ItemIndex is read again when the delayed call runs, because the holder may have been
            // recycled or shifted since the press.
            DOVirtual.DelayedCall(0.05f, () => {
                // Because the item's size has changed, we need to update any shifted items after invisible one(s) change(s) appered
                RequestChangeItemSizeAndUpdateLayout(itemViews.ItemIndex, newSize);
                itemViews.MarkForRebuild();
            });
        }


        // This updates an item's views when the item is visible. It's called by the base adapter every time it's necessary to refresh 
        // the item's visual representation (when the item becomes visible at first, or on a refresh)
        // We're going to update the item's data and views + size if we're gonna change the size at any point
        protected override void UpdateViewsHolder(DrinkAppListItemViewsHolder newOrRecycled)
        {
            int itemIndex = newOrRecycled.ItemIndex;

            // Obtaining the model from the Data list using the index from the views holder is ok, but it introduces a difficulty:
            // If you have a sorting/filtering mechanism, you'll store temporary list of models, as well as a 
            // list of corresponding indexes so that the views holder can obtain the correct one (the one from the Data list, not from the <sortedData> or similar)

            DrinkAppListItemModel model = Data[itemIndex];


            newOrRecycled.UpdateFromModel(model);


            // A flagged model needs its real height, which only the twin pass computes.
            if (model.HasPendingVisualSizeChange)
            {
                newOrRecycled.MarkForRebuild();
                ScheduleComputeVisibilityTwinPass(true);
            }

            // sizeDeltaOri is static, so every adapter instance shares it; it holds the size of
            // whichever holder was updated last.
            sizeDeltaOri = newOrRecycled.GetActualSize();
            _Fitter.SetRootSizeDelta();
        }


        protected override void OnBeforeRecycleOrDisableViewsHolder(DrinkAppListItemViewsHolder inRecycleBinOrVisible, int newItemIndex)
        {
            base.OnBeforeRecycleOrDisableViewsHolder(inRecycleBinOrVisible, newItemIndex);
        }

        protected override float UpdateItemSizeOnTwinPass(DrinkAppListItemViewsHolder viewsHolder)
        {
            int itemIndex = viewsHolder.ItemIndex;
            DrinkAppListItemModel model = Data[itemIndex];

            if (model.HasPendingVisualSizeChange)
            {
                viewsHolder.MarkForRebuild();

                // The height blends from DefaultItemSize to the measured expanded size by
                // ExpandedAmount.
                var expandedAmountSize = UpdateAndGetModelCurrentSize(model);
                // The size is set on the root from the top edge before the base reads it back as
                // the item's size.
                viewsHolder.root.SetSizeFromParentEdgeWithCurrentAnchors(_Params.Content, RectTransform.Edge.Top, expandedAmountSize);

            }

            

            return base.UpdateItemSizeOnTwinPass(viewsHolder);
        }

        protected override void RebuildLayoutDueToScrollViewSizeChange()
        {
            // A viewport size change can change wrapped text heights, so every cached expanded
            // size is marked stale before rebuilding.
            SetAllModelsHavePendingSizeChange();
            base.RebuildLayoutDueToScrollViewSizeChange();
        }
        #endregion

        #region Data manipulation

        public void SetAllModelsHavePendingSizeChange()
        {
            foreach (var v in Data)
                v.HasPendingVisualSizeChange = true;
        }
        public void SetAllModelsNotExpanded()
        {
            foreach (var v in Data)
            {
                v.IsExpanded = false;
                v.HasPendingVisualSizeChange = true;
            }
        }

        protected override void OnItemIndexChangedDueInsertOrRemove(DrinkAppListItemViewsHolder shiftedViewsHolder, int oldIndex, bool wasInsert, int removeOrInsertIndex)
        {
            base.OnItemIndexChangedDueInsertOrRemove(shiftedViewsHolder, oldIndex, wasInsert, removeOrInsertIndex);

            // Shifted items may show a different size at their new index, so sizes are recomputed
            // on the next twin pass.
            ScheduleComputeVisibilityTwinPass(true);
        }

        public override void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart = 0F, float normalizedPositionOfItemPivotToUse = 0F)
        {
            // An empty list cannot be scrolled, so the selected index is left unchanged.
            if (Data != null && Data.Count <= 0)
                return;

            _selectedIndex = itemIndex;
            base.ScrollTo(itemIndex, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse);
            // The select waits about two frames so the target holder exists and is laid out.
            DOVirtual.DelayedCall(Time.deltaTime * 2f, () =>
            {
                GetItemViewsHolderIfVisible(_selectedIndex)?.openDescButton.Select();
            });

        }

        public override bool SmoothScrollTo(int itemIndex, float duration, float normalizedOffsetFromViewportStart = 0F, float normalizedPositionOfItemPivotToUse = 0F, Func<float, bool> onProgress = null, Action onDone = null, bool overrideCurrentScrollingAnimation = false)
        {

            if (Data != null && Data.Count <= 0)
                return false;

            _selectedIndex = itemIndex;

            DrinkAppListItemViewsHolder viewsHolder = GetItemViewsHolderIfVisible(_selectedIndex);

            // If the target is already visible it is selected at once; the delayed call then does
            // nothing.
            viewsHolder?.openDescButton.Select();


            // Otherwise the select is retried about two frames after the scroll animation ends.
            DOVirtual.DelayedCall(duration + Time.deltaTime * 2f, () =>
            {
                if (viewsHolder != null)
                    return;

                viewsHolder = GetItemViewsHolderIfVisible(_selectedIndex);
                viewsHolder?.openDescButton.Select();
                

            });


            return base.SmoothScrollTo(itemIndex, duration, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse, onProgress, onDone, overrideCurrentScrollingAnimation);
        }

        #region Helper methods
        /// Do operations with the data directly here
        public void AddItemsAt(int index, IList<DrinkAppListItemModel> items)
        {
            Data.InsertItems(index, items);
        }

        public void RemoveItemsFrom(int index, int count)
        {
            Data.RemoveItems(index, count);
        }

        public void SetItems(IList<DrinkAppListItemModel> items)
        {
            Data.ResetItems(items);
        }

        public void SetFilter(TG_Static.Ingredients ingredient)
        {
            // Collapsing before the predicate changes means items hidden by the new filter come
            // back collapsed.
            SetAllModelsNotExpanded();
            filterIngredient = ingredient;
            RebuildPredicate();
            // Sizes are flagged after filtering so the visible set is measured again.
            SetAllModelsHavePendingSizeChange();
            FindAndScrollToTopItem();
        }

        void RebuildPredicate()
        {
            Predicate<DrinkAppListItemModel> pr;
            // The none ingredient shows every item.
            if (filterIngredient == TG_Static.Ingredients.none)
                pr = t => true;
            else
                pr = t => t.BaseIngredient == filterIngredient;

            Data.FilteringCriteria = pr;
        }
        #endregion
        #endregion

        #region Data fetching simulation

        void RetrieveDataAndUpdate(int count)
        {
            StartCoroutine(FetchMoreItemsFromDataSourceAndUpdate(count));
        }

        IEnumerator FetchMoreItemsFromDataSourceAndUpdate(int count)
        {
            // Simulating data retrieving delay
            yield return new WaitForSeconds(.5f);

            DrinkAppListItemModel[] newItems = new DrinkAppListItemModel[count];
            OnDataRetrieved(newItems);
        }

        void OnDataRetrieved(DrinkAppListItemModel[] newItems)
        {
            Data.InsertItemsAtEnd(newItems);
        }
        #endregion

        float UpdateAndGetModelExpandedSize(DrinkAppListItemModel model)
        {
            float newSize;
            // The measured size is cached on the model and the flag is cleared, so later calls
            // reuse ExpandedSize until the model is flagged again.
            if (model.HasPendingVisualSizeChange)
            {
                _Fitter.UpdateFromModel(model);
               
                newSize = ForceRebuildViewsHolder(_Fitter);


                model.ExpandedSize = newSize;
                model.HasPendingVisualSizeChange = false;
                
            }
            else
            {
                newSize = model.ExpandedSize;
               
            }
            return newSize;
        }

        float UpdateAndGetModelCurrentSize(DrinkAppListItemModel model)
        {
            float expandedSize = UpdateAndGetModelExpandedSize(model);
            // Mathf.Lerp clamps to 0 to 1; with DefaultItemSize 100, an expanded size of 300 and
            // ExpandedAmount 0.5, this gives 200.
            float newExpandedSize = Mathf.Lerp(_Params.DefaultItemSize, expandedSize, model.ExpandedAmount);
            return newExpandedSize;
        }

        void FindAndScrollToTopItem()
        {
            if(filterIngredient == TG_Static.Ingredients.none)
            {
                ScrollTo(0);
            }
            for (int i = 0, count = Data.Count; i < count; i++)
            {
                if (Data[i].BaseIngredient == filterIngredient)
                {
                    ScrollTo(i);
                    break;
                }
            }
        }

        public void RefreshDataHelper()
        {
            // Unlocked items always come before locked ones, and the helper receives a new list
            // instance.
            List<DrinkAppListItemModel> tempdata = unlockedData.Concat(lockedData).ToList();
            Data.ResetItemsByReplacingListInstance(tempdata);
        }
    }
}

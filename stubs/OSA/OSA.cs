// Stand-in for Optimized ScrollView Adapter (Com.TheFallenGames.OSA.Core): no virtual scrolling, a views holder for every item.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Com.TheFallenGames.OSA.Core
{
    public enum ItemCountChangeMode
    {
        RESET,
        INSERT,
        REMOVE
    }

    public interface IOSA
    {
        void ChangeItemsCount(ItemCountChangeMode changeMode, int itemsCount, int indexIfInsertingOrRemoving = -1, bool contentPanelEndEdgeStationary = false, bool keepVelocity = false);
    }

    [Serializable]
    public class BaseParams
    {
        public RectTransform Content;
        public RectTransform Viewport;
        public float DefaultItemSize = 60f;
    }

    public class BaseItemViewsHolder
    {
        public RectTransform root;
        public int ItemIndex { get; set; }
        internal bool markedForRebuild;

        public virtual void Init(RectTransform rootPrefab, RectTransform parent, int itemIndex = -1, bool activateRootGameObject = true, bool callCollectViews = true)
        {
            root = UnityEngine.Object.Instantiate(rootPrefab, parent, false);
            root.gameObject.SetActive(activateRootGameObject);
            ItemIndex = itemIndex;
            if (callCollectViews)
                CollectViews();
        }

        public virtual void CollectViews()
        {
        }

        public virtual void MarkForRebuild()
        {
            markedForRebuild = true;
        }

        public virtual void UnmarkForRebuild()
        {
            markedForRebuild = false;
        }
    }

    // Every item has its views holder under Content, in item order; all of them count as visible.
    public abstract class OSA<TParams, TItemViewsHolder> : MonoBehaviour, IOSA where TParams : BaseParams where TItemViewsHolder : BaseItemViewsHolder
    {
        [SerializeField]
        protected TParams _Params;
        private readonly List<TItemViewsHolder> _items = new List<TItemViewsHolder>();
        private bool _twinPassScheduled;
        private Coroutine _smoothScroll;

        public bool IsInitialized { get; private set; }
        public RectTransform Content => _Params?.Content;

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
            Init();
        }

        protected virtual void OnDestroy()
        {
        }

        public void Init()
        {
            if (IsInitialized)
                return;
            if (_Params == null)
                _Params = (TParams)Activator.CreateInstance(typeof(TParams));
            if (!_Params.Content)
                _Params.Content = transform as RectTransform;
            if (!_Params.Viewport)
                _Params.Viewport = transform as RectTransform;
            IsInitialized = true;
            OnInitialized();
        }

        protected virtual void OnInitialized()
        {
        }

        protected abstract TItemViewsHolder CreateViewsHolder(int itemIndex);

        protected abstract void UpdateViewsHolder(TItemViewsHolder newOrRecycled);

        protected virtual void OnBeforeRecycleOrDisableViewsHolder(TItemViewsHolder inRecycleBinOrVisible, int newItemIndex)
        {
        }

        protected virtual void OnItemIndexChangedDueInsertOrRemove(TItemViewsHolder shiftedViewsHolder, int oldIndex, bool wasInsert, int removeOrInsertIndex)
        {
        }

        protected virtual void OnItemHeightChangedPreTwinPass(TItemViewsHolder viewsHolder)
        {
        }

        protected virtual float UpdateItemSizeOnTwinPass(TItemViewsHolder viewsHolder)
        {
            return ForceRebuildViewsHolder(viewsHolder);
        }

        // Nothing is laid out here, so a change of the scroll view's size changes nothing.
        protected virtual void RebuildLayoutDueToScrollViewSizeChange()
        {
        }

        /// <summary>
        /// contentPanelEndEdgeStationary and keepVelocity are ignored, as nothing scrolls here,
        /// while OSA uses them to keep the content's end edge fixed and the scroll speed.
        /// </summary>
        public virtual void ChangeItemsCount(ItemCountChangeMode changeMode, int itemsCount, int indexIfInsertingOrRemoving = -1, bool contentPanelEndEdgeStationary = false, bool keepVelocity = false)
        {
            int first = changeMode == ItemCountChangeMode.RESET ? 0 : indexIfInsertingOrRemoving;
            if (changeMode != ItemCountChangeMode.INSERT)
            {
                int count = changeMode == ItemCountChangeMode.RESET ? _items.Count : itemsCount;
                for (int i = 0; i < count; i++)
                {
                    OnBeforeRecycleOrDisableViewsHolder(_items[first], -1);
                    Destroy(_items[first].root.gameObject);
                    _items.RemoveAt(first);
                }
            }
            var created = new List<TItemViewsHolder>();
            if (changeMode != ItemCountChangeMode.REMOVE)
            {
                for (int i = first; i < first + itemsCount; i++)
                {
                    var viewsHolder = CreateViewsHolder(i);
                    _items.Insert(i, viewsHolder);
                    created.Add(viewsHolder);
                }
            }
            for (int i = 0; i < _items.Count; i++)
            {
                var viewsHolder = _items[i];
                viewsHolder.root.SetSiblingIndex(i);
                if (viewsHolder.ItemIndex == i)
                    continue;
                int oldIndex = viewsHolder.ItemIndex;
                viewsHolder.ItemIndex = i;
                if (!created.Contains(viewsHolder))
                    OnItemIndexChangedDueInsertOrRemove(viewsHolder, oldIndex, changeMode == ItemCountChangeMode.INSERT, first);
            }
            foreach (var viewsHolder in created)
                UpdateViewsHolder(viewsHolder);
        }

        public virtual void Refresh()
        {
            ChangeItemsCount(ItemCountChangeMode.RESET, _items.Count);
        }

        public TItemViewsHolder GetItemViewsHolderIfVisible(int withItemIndex)
        {
            return withItemIndex >= 0 && withItemIndex < _items.Count ? _items[withItemIndex] : null;
        }

        // Every item is in view already: scrolling moves nothing.
        public virtual void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart = 0f, float normalizedPositionOfItemPivotToUse = 0f)
        {
        }

        /// <summary>
        /// This does nothing here, whereas OSA scrolls the content by the delta.
        /// </summary>
        public void ScrollByAbstractDelta(float abstractDelta)
        {
        }

        /// <summary>
        /// No content moves here, since only onProgress and onDone run over the duration, where OSA
        /// animates the content toward the item.
        /// </summary>
        public virtual bool SmoothScrollTo(int itemIndex, float duration, float normalizedOffsetFromViewportStart = 0f, float normalizedPositionOfItemPivotToUse = 0f, Func<float, bool> onProgress = null, Action onDone = null, bool overrideCurrentScrollingAnimation = false)
        {
            if (_smoothScroll != null && !overrideCurrentScrollingAnimation)
                return false;
            if (_smoothScroll != null)
                StopCoroutine(_smoothScroll);
            _smoothScroll = StartCoroutine(SmoothScroll(duration, onProgress, onDone));
            return true;
        }

        private IEnumerator SmoothScroll(float duration, Func<float, bool> onProgress, Action onDone)
        {
            for (float start = Time.unscaledTime; Time.unscaledTime - start < duration; )
            {
                if (onProgress != null && !onProgress((Time.unscaledTime - start) / duration))
                {
                    _smoothScroll = null;
                    yield break;
                }
                yield return null;
            }
            _smoothScroll = null;
            onProgress?.Invoke(1f);
            onDone?.Invoke();
        }

        public float RequestChangeItemSizeAndUpdateLayout(int itemIndex, float requestedSize)
        {
            var viewsHolder = GetItemViewsHolderIfVisible(itemIndex);
            if (viewsHolder != null)
                viewsHolder.root.sizeDelta = new Vector2(viewsHolder.root.sizeDelta.x, requestedSize);
            return requestedSize;
        }

        // Layout groups lay nothing out: an item's size is what its root holds.
        protected float ForceRebuildViewsHolder(BaseItemViewsHolder viewsHolder)
        {
            viewsHolder.MarkForRebuild();
            float size = viewsHolder.root.sizeDelta.y;
            viewsHolder.UnmarkForRebuild();
            return size;
        }

        /// <summary>
        /// preferContentEndEdgeStationaryIfSizeChanges is ignored, and the pass in the next
        /// LateUpdate only resizes holders marked for rebuild.
        /// </summary>
        public void ScheduleComputeVisibilityTwinPass(bool preferContentEndEdgeStationaryIfSizeChanges = false)
        {
            _twinPassScheduled = true;
        }

        protected virtual void LateUpdate()
        {
            if (!_twinPassScheduled)
                return;
            _twinPassScheduled = false;
            foreach (var viewsHolder in _items.ToArray())
            {
                if (!viewsHolder.markedForRebuild)
                    continue;
                OnItemHeightChangedPreTwinPass(viewsHolder);
                RequestChangeItemSizeAndUpdateLayout(viewsHolder.ItemIndex, UpdateItemSizeOnTwinPass(viewsHolder));
            }
        }
    }
}

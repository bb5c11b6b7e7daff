/*
 * Drives a recycling OSA scroll list of playlist rows: every added song model is kept in
 * _allItems, while Data holds the filtered subset the list shows, so a row's ItemIndex is a
 * position in Data, not in _allItems. Views holders are built once per pooled row and refilled
 * from Data in UpdateViewsHolder. Button events on a row are mapped back to its current model and
 * either raised through MainButtonClickEvent or used to restyle the row. Playing, favorite-mode
 * and lock state live on the models, and methods that change it restyle only rows that are
 * currently visible; off-screen rows pick the state up when they are rebound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.DataHelpers;
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

namespace _TorroVia.CoffeeTalk2
{
    public class MusicPlaylistAdapter : Com.TheFallenGames.OSA.Core.OSA<MusicPlaylistAdapterParams, PlaylistItemViewsHolder>
    {
        /// <summary>
        /// Filtered view of the songs, indexed by row ItemIndex; it stays null if Awake returned
        /// early.
        /// </summary>
        public FilterableDataHelper<PlaylistItemModel> Data { get; private set; }

        /// <summary>
        /// Every model ever added, unfiltered; used for lookup by name and for changing flags on
        /// all songs at once.
        /// </summary>
        [SerializeField]
        private List<PlaylistItemModel> _allItems = new();

        public PlaylistItemModel LastItemPlaying { get { return _lastItemPlaying; } }
        public int LastItemIndex { get { return _lastItemIndex; } }
        /// <summary>
        /// Whether the favorites-only filter is on; read by RebuildPredicate.
        /// </summary>
        private bool _isFavorite;

        public event Action<PlaylistItemViewsHolder, PlaylistItemModel> MainButtonClickEvent;

        private PlaylistItemModel _lastItemPlaying;
        /// <summary>
        /// Index last passed to ScrollTo, recorded before scrolling whether or not a row ends up
        /// selected.
        /// </summary>
        private int _lastItemIndex;

        protected override void Awake()
        {
            // An inactive or disabled adapter skips setup entirely, so Data stays null and
            // base.Awake does not run.
            if (!gameObject.activeInHierarchy || !enabled) return;

            Data = new FilterableDataHelper<PlaylistItemModel>(this);

            Init();
            base.Awake();
        }

        protected override PlaylistItemViewsHolder CreateViewsHolder(int itemIndex)
        {
            PlaylistItemViewsHolder viewsHolder = new PlaylistItemViewsHolder();
            viewsHolder.Init(_Params.ItemPrefab, _Params.Content, itemIndex, true);

            // Navigation is a struct, so it is copied, changed and assigned back; Mode.None stops
            // Unity from moving focus between rows automatically.
            var nav = viewsHolder.MainButton.button.navigation;
            nav.mode = Navigation.Mode.None;
            viewsHolder.MainButton.button.navigation = nav;
            // The lambdas capture the views holder, not an index, so each handler reads the row's
            // current ItemIndex even after the holder is recycled for another item.
            viewsHolder.MainButton.button.onClick.AddListener(() => MainButton_OnButtonClicked(viewsHolder));
            viewsHolder.MainButton.DeselectEvent += () => MainButton_OnDeselectEvent(viewsHolder);
            viewsHolder.MainButton.SelectEvent += () => MainButton_OnSelectEvent(viewsHolder);
            viewsHolder.MainButton.PointerEnterEvent += () => MainButton_OnPointerEnterEvent(viewsHolder);
            viewsHolder.MainButton.PointerExitEvent += () => MainButton_OnPointerExitEvent(viewsHolder);
           
            return viewsHolder;
        }

        protected override void UpdateViewsHolder(PlaylistItemViewsHolder newOrRecycled)
        {
            // Binding reads the filtered model at the row's index, and the holder restyles itself
            // from that model's flags.
            PlaylistItemModel model = Data[newOrRecycled.ItemIndex];
            newOrRecycled.UpdateView(model, _Params);
        }

        public override void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart = 0, float normalizedPositionOfItemPivotToUse = 0)
        {
            // Nothing to scroll to in an empty list.
            if (Data != null && Data.Count <= 0)
                return;
            
            _lastItemIndex = itemIndex;
            base.ScrollTo(itemIndex, normalizedOffsetFromViewportStart, normalizedPositionOfItemPivotToUse); // pass all the args
            // Selection waits about two frames, with a delay that ignores timeScale, so the target
            // row has been placed; if it is still off-screen, nothing is selected.
            DOVirtual.DelayedCall(Time.deltaTime * 2, () =>
            {
                var selectedItemViewsHolder = GetItemViewsHolderIfVisible(itemIndex);
                selectedItemViewsHolder?.MainButton.button.Select();   
            }, true);
        }

        public void AddItemModel(PlaylistItemModel itemModel)
        {
            _allItems.Add(itemModel);
            // The model goes into both lists, so it can be found by name and is also appended to
            // the displayed data.
            Data.InsertOneAtEnd(itemModel);
        }
        
        /// <summary>
        /// Returns the first model whose SongName matches exactly, searching all songs including
        /// filtered-out ones; returns null if there is no match.
        /// </summary>
        public PlaylistItemModel GetItemModel(string songName)
        {
            foreach (var song in _allItems)
            {
                if (song.SongName == songName)
                {
                    return song;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Maps a SongIndex to its position in the filtered Data: if Data holds songs 4, 7 and 9,
        /// songIndex 7 gives 1, and a song that is filtered out or was never added gives -1.
        /// </summary>
        public int GetItemIndex(int songIndex)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                if (Data[i].SongIndex == songIndex)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Changes which songs Data keeps by swapping its filter predicate.
        /// </summary>
        public void SetFavoriteFilter(bool isFavorite)
        {
            _isFavorite = isFavorite;
            RebuildPredicate();
        }

        /// <summary>
        /// Every model gets the flag, so rows scrolled into view later show it through UpdateView;
        /// only visible rows are restyled now.
        /// </summary>
        public void SetInFavoriteMode(bool inFavoriteMode)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                PlaylistItemModel model = _allItems[i];
                model.InFavoriteMode = inFavoriteMode;
                var index = GetItemIndex(model.SongIndex);
                var item = GetItemViewsHolderIfVisible(index);
                item?.SetFavoriteMode(inFavoriteMode, model.IsFavorite);
            }
        }

        /// <summary>
        /// Only sets the flag on each model; the filter reads it the next time a predicate is
        /// applied, for example through SetFavoriteFilter.
        /// </summary>
        public void SetIsItemLockedFilter(bool isLock)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                _allItems[i].IsItemLocked = isLock;
            }
        }

        /// <summary>
        /// Marks the first model with this SongIndex as playing and remembers it. It does not
        /// unmark a previous song, so call ResetLastPlaying first when switching.
        /// </summary>
        public void SetAsPlayingBySongIndex(int songIndex)
        {
            for (int i = 0; i < _allItems.Count; i++)
            {
                PlaylistItemModel model = _allItems[i];
                if (model.SongIndex != songIndex)
                    continue;
                
                _lastItemPlaying = model;
                _lastItemPlaying.IsPlaying = true;
                var index = GetItemIndex(songIndex);
                var item = GetItemViewsHolderIfVisible(index);
                item?.SetAsPlaying(true);
                break;
            }
        }

        /// <summary>
        /// Unmarks the remembered song but keeps the reference, so IsPlayingItemInCurrentList still
        /// checks that song.
        /// </summary>
        public void ResetLastPlaying()
        {
            if(_lastItemPlaying == null) return;
            _lastItemPlaying.IsPlaying = false;
            var index = GetItemIndex(_lastItemPlaying.SongIndex);
            var viewHolder = GetItemViewsHolderIfVisible(index);
            viewHolder?.SetAsPlaying(false);
        }

        /// <summary>
        /// True when the remembered song is still in the filtered data.
        /// </summary>
        public bool IsPlayingItemInCurrentList()
        {
            return Data.Contains(_lastItemPlaying);
        }

        /// <summary>
        /// Resolves the model at click time from the holder's current index and passes both the
        /// holder and the model to subscribers.
        /// </summary>
        private void MainButton_OnButtonClicked(PlaylistItemViewsHolder viewsHolder)
        {
            PlaylistItemModel model = Data[viewsHolder.ItemIndex];
            MainButtonClickEvent?.Invoke(viewsHolder, model);
        }

        /// <summary>
        /// A playing row keeps its highlight; any other row loses it and, outside favorite mode,
        /// also hides its play image.
        /// </summary>
        private void MainButton_OnDeselectEvent(PlaylistItemViewsHolder viewsHolder)
        {
            PlaylistItemModel model = Data[viewsHolder.ItemIndex];
            
            if(model.IsPlaying)
                return;
            
            viewsHolder.SetBackgroundColor(false);
            if (!model.InFavoriteMode)
            {
                viewsHolder.ShowPlayImage(false);
            }
        }
        
        /// <summary>
        /// Highlights a row that is not playing. Playing rows return above, so SetPlayIcon always
        /// receives false here and shows the plain play icon, not the speaker.
        /// </summary>
        private void MainButton_OnSelectEvent(PlaylistItemViewsHolder viewsHolder)
        {
            PlaylistItemModel model = Data[viewsHolder.ItemIndex];
            
            if(model.IsPlaying)
                return;
            
            viewsHolder.SetBackgroundColor(true);
            if (!model.InFavoriteMode)
            {
                viewsHolder.ShowPlayImage(true);
                viewsHolder.SetPlayIcon(model.IsPlaying);
            }
        }
        
        /// <summary>
        /// Uses the same styling as selection, so hovering and selecting look alike.
        /// </summary>
        private void MainButton_OnPointerEnterEvent(PlaylistItemViewsHolder viewsHolder)
        {
            PlaylistItemModel model = Data[viewsHolder.ItemIndex];
            
            if(model.IsPlaying)
                return;

            viewsHolder.SetBackgroundColor(true);
            if (!model.InFavoriteMode)
            {
                viewsHolder.ShowPlayImage(true);
                viewsHolder.SetPlayIcon(model.IsPlaying);
            }
        }

        /// <summary>
        /// Mirrors the deselect handling.
        /// </summary>
        private void MainButton_OnPointerExitEvent(PlaylistItemViewsHolder viewsHolder)
        {
            PlaylistItemModel model = Data[viewsHolder.ItemIndex];
            
            if(model.IsPlaying)
                return;
            
            viewsHolder.SetBackgroundColor(false);
            if (!model.InFavoriteMode)
            {
                viewsHolder.ShowPlayImage(false);
            }
        }

        /// <summary>
        /// Both filters hide a song if either lock flag is set; with the favorite filter on, only
        /// favorites remain, so an unlocked song with IsFavorite false is hidden only while
        /// _isFavorite is true.
        /// </summary>
        private void RebuildPredicate()
        {
            Predicate<PlaylistItemModel> filter;
            if (_isFavorite)
            {
                filter = t =>
                    !t.IsItemLocked && 
                    !t.IsLocked && 
                    t.IsFavorite == _isFavorite;
            }
            else
            {
                filter = t =>
                    !t.IsItemLocked && 
                    !t.IsLocked;
            }

            // Assigning the criteria hands the new predicate to the data helper.
            Data.FilteringCriteria = filter;
        }
    }
}

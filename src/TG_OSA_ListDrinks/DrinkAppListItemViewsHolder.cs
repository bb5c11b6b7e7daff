/*
 * Caches the child components of an expandable drink row and binds a DrinkAppListItemModel to
 * them. UpdateFromModel fills in the texts, shows the cup as locked or unlocked, sets the
 * notification badge, and restores the open or closed description from model.IsExpanded, because
 * recycled holders keep no state of their own. Each bind installs a click handler that toggles the
 * description through OnButtonClick, clears the new-drink flag in the profile for unlocked drinks,
 * flags the model for a size change, calls onButtonClick and marks the row for rebuild. The
 * ContentSizeFitter is enabled only between MarkForRebuild and UnmarkForRebuild.
 */
using Com.TheFallenGames.OSA.Core;
using DG.Tweening;
using frame8.Logic.Misc.Other.Extensions;
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace _TorroVia.CoffeeTalk2.Smartphone.DrinkApp
{
    public class DrinkAppListItemViewsHolder : BaseItemViewsHolder
    { 
        public HorizontalOrVerticalLayoutGroup _RootLayoutGroup;
        public HorizontalOrVerticalLayoutGroup descriptionLayoutGroup;
        public HorizontalOrVerticalLayoutGroup descriptionPanelLayoutGroup;
        public Text drinkName;
        public Text drinkIngredients;
        public Text drinkDescription;
        public Button openDescButton;
        public TG_DrinkRecipeCupUI drinkRecipeCupUI;
        public Image triangleImage;
        public Image notificationImage;

        /// <summary>
        /// The description panel's GameObject; its activeSelf is the open or closed state that
        /// OnButtonClick tests.
        /// </summary>
        public GameObject drinkDescriptionObject;

        private RectTransform rectTransform;
        public ContentSizeFitter ContentSizeFitter;

        /// <summary>
        /// When this is set, it is called with this holder after every click on the row header.
        /// </summary>
        public System.Action<DrinkAppListItemViewsHolder> onButtonClick;

        public override void CollectViews()
        {
            base.CollectViews();

            _RootLayoutGroup = root.GetComponent<HorizontalOrVerticalLayoutGroup>();

            root.GetComponentAtPath("DrinkDescriptionPanel", out descriptionPanelLayoutGroup);
            root.GetComponentAtPath("DrinkDescriptionPanel/DrinkDescription", out descriptionLayoutGroup);

            ContentSizeFitter = root.GetComponent<ContentSizeFitter>();
            // Disabled until MarkForRebuild, so the row is measured only while a rebuild is
            // pending.
            ContentSizeFitter.enabled = false;

            root.GetComponentAtPath("DrinkIngredient/DrinkName", out drinkName);
            root.GetComponentAtPath("DrinkIngredient/DrinkIngredient", out drinkIngredients);
            root.GetComponentAtPath("DrinkDescriptionPanel/DrinkDescription/DescriptionText", out drinkDescription);
            // The DrinkIngredient header row is itself the button that opens and closes the
            // description.
            root.GetComponentAtPath("DrinkIngredient", out openDescButton);
            root.GetComponentAtPath("DrinkIngredient/GlassImage", out drinkRecipeCupUI);
            root.GetComponentAtPath("DrinkIngredient/TriangleImage", out triangleImage); 
            root.GetComponentAtPath("DrinkIngredient/NotificationImage", out notificationImage);

            // This relies on the panel being found at "DrinkDescriptionPanel"; otherwise this line
            // throws.
            drinkDescriptionObject = descriptionPanelLayoutGroup.gameObject;
        }

        #region Views update
        public void UpdateFromModel(DrinkAppListItemModel model)
        {
            var tempModel = model;

            drinkName.text = model.DrinkName;
            drinkIngredients.text = model.DrinkIngredients;
            drinkDescription.text = model.DrinkDescription;

           
            // Holders are reused for other items, so old listeners are cleared first. Otherwise a
            // click would also run handlers for every model bound to this holder before.
            openDescButton.onClick.RemoveAllListeners();
            openDescButton.onClick.AddListener(() => {

                OnButtonClick(tempModel);
                // Only unlocked drinks clear their new-drink flag.
                if (!tempModel.IsLocked)
                {
                    // The null-conditional returns null for an unknown drink ID, which reads as
                    // false, so nothing changes.
                    if (TG_Static.profileData.CheckAndGetDrinkUnlocked(tempModel.Drink.drinkID)?.newDrink ?? false)
                    {
                        // The assignment sets newDrink to false in the profile and passes that
                        // false on, which hides the badge. Clearing model.Notification keeps the
                        // badge hidden when the row is bound again, and CheckNotification
                        // refreshes the screen-level indicator.
                        SetActiveNotification(TG_Static.profileData.CheckAndGetDrinkUnlocked(tempModel.Drink.drinkID).newDrink = false);
                        model.Notification = false;
                        CheckNotification();
                    }
                }

                // Through the model's setter, this also resets ExpandedSize to -1.
                tempModel.HasPendingVisualSizeChange = true;
                if(onButtonClick != null)
                {
                    tempModel.HasPendingVisualSizeChange = true;
                    onButtonClick(this);
                }
                // Enables the fitter so the row resizes to its new open or closed content.
                MarkForRebuild();
            });
           
            if (model.IsLocked)
                drinkRecipeCupUI.SetLocked(model.DrinkSprite, tempModel.Drink.enable_hot);
            else
                drinkRecipeCupUI.SetUnlocked(model.DrinkSprite,tempModel.Drink.enable_hot);


            notificationImage.gameObject.SetActive(model.Notification);

            // For an expanded row, the panel is shown again through the toggle sequence, the arrow
            // is turned to -180 at once, and the method returns before the collapse step.
            if (model.IsExpanded)
            {
                DoRefreshContentSizeFitter(model);
                Vector3 rotation = new Vector3(0, 0, -180);
                triangleImage.transform.DORotate(rotation, 0);
                return;
            }
            
            // Every row that is not expanded is collapsed: the panel is hidden and the arrow
            // returns to 0.
            CloseButtonDescription();
            
        }

        #region State modification
        public override void MarkForRebuild()
        {
            base.MarkForRebuild();
            if (ContentSizeFitter)
                ContentSizeFitter.enabled = true;
        }

        /// <seealso cref="ContentSizeFitterEnabler"/>
        public override void UnmarkForRebuild()
        {
            if (ContentSizeFitter)
                ContentSizeFitter.enabled = false;

            base.UnmarkForRebuild();
        }

       
        #endregion


        public void CloseButtonDescription() 
        {    
            drinkDescriptionObject.SetActive(false);
            Vector3 rotation = new Vector3(0, 0, 0  );
            // A duration of 0 applies the rotation at once.
            triangleImage.transform.DORotate(rotation, 0);
        }

        void DoRefreshContentSizeFitter(DrinkAppListItemModel model)//DG.Tweening has problems with content Layout, so need to doo double to trigger it. This is a workaround
        {
            // Each Sleep blocks the calling thread for 20 ms. The panel is toggled on, off and on
            // again, so it ends up active, and each step flags the model, which resets
            // ExpandedSize to -1.
            Thread.Sleep(20);
            drinkDescriptionObject.SetActive(true);
            model.HasPendingVisualSizeChange = true;
            drinkDescriptionObject.SetActive(false);
            model.HasPendingVisualSizeChange = true;
            Thread.Sleep(20);
            drinkDescriptionObject.SetActive(true);
            model.HasPendingVisualSizeChange = true;
        }
        #endregion

        public bool OnButtonClick(DrinkAppListItemModel model)
        {   
            if (rectTransform == null)
            {
                rectTransform = root.GetComponent<RectTransform>();
            }


            // An open panel is closed and false is returned. Otherwise the panel is opened, the
            // arrow points down, IsExpanded is set and true is returned.
            if (drinkDescriptionObject.activeSelf)
            {                
                CloseButtonDescription();
                model.IsExpanded = false;
                
                return false;
            }

            DoRefreshContentSizeFitter(model);

            Vector3 rotation = new Vector3(0, 0, -180);
            triangleImage.transform.DORotate(rotation, 0);

            model.IsExpanded = true;

            return true;
        }

        public void SetActiveNotification(bool setactive) 
        {
            notificationImage.gameObject.SetActive(setactive);
        }
        public Vector2 GetActualSize()
        {
            // sizeDelta matches the real size only when the root's anchors coincide.
            return root.sizeDelta;
        }

        /// <summary>
        /// Asks whichever manager singleton exists, checking TG_GameManager first and then
        /// TG_EndlessModeManager, to recheck the new-drink notification on the recipes screen. It
        /// does nothing when neither exists.
        /// </summary>
        internal static void CheckNotification()
        {
            if (TG_GenericSingelton<TG_GameManager>.Instance)
                TG_GenericSingelton<TG_GameManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.CheckNewDrinkNotification();
            else if (TG_GenericSingelton<TG_EndlessModeManager>.Instance)
                TG_GenericSingelton<TG_EndlessModeManager>.Instance.smartPhoneManager.recipesDrinkScreenpanel.CheckNewDrinkNotification();
        }
    }

}

using System;
using UnityEngine;

namespace _TorroVia.CoffeeTalk2.Smartphone.DrinkApp
{
    public class DrinkAppListItemModel
    {
        public System.Action notificationCheck;


        public float ExpandedSize { get; set; }
        public float ExpandedAmount { get; set; }
     


        private string drinkName;
        private string drinkIngredients;
        private string drinkDescription;
        private TG_ScriptablePredefinedDrink drink;
        private TG_Static.Ingredients baseIngredient;
        private UnityEngine.Sprite drinkSprite;
        private bool isLocked;
        private bool notification;
        private bool _hasPendingVisualSizeChange = true;
        private bool _isExpanded;

        public DrinkAppListItemModel()
        {
            _hasPendingVisualSizeChange = true;
        }

        ~DrinkAppListItemModel()
        {
            drinkName = null;
            drinkIngredients = null;
            drinkDescription = null;
            drinkSprite = null;
        }

        /// <summary>
        /// We're going to set this to true everytime we modify any property values of this model. So the OSA know it's time to update itself on it.
        /// </summary>
        public string DrinkName 
        {
            get => drinkName;
            set
            {
                drinkName = value;
                _hasPendingVisualSizeChange = true;
            }
        }

        /// <summary>
        /// We're going to set this to true everytime we modify any property values of this model. So the OSA know it's time to update itself on it.
        /// </summary>
        public string DrinkIngredients
        {
            get => drinkIngredients;
            set
            {
                drinkIngredients = value;
                _hasPendingVisualSizeChange = true;
            }
        }

        /// <summary>
        /// We're going to set this to true everytime we modify any property values of this model. So the OSA know it's time to update itself on it.
        /// </summary>
        public string DrinkDescription
        {
            get => drinkDescription;
            set
            {
                drinkDescription = value;
                _hasPendingVisualSizeChange = true;
            }
        }

        public TG_Static.Ingredients BaseIngredient { get => baseIngredient; set => baseIngredient = value; }

        /// <summary>
        /// We're going to set this to true everytime we modify any property values of this model. So the OSA know it's time to update itself on it.
        /// </summary>
        public Sprite DrinkSprite
        {
            get => drinkSprite;
            set
            {
                drinkSprite = value;
                _hasPendingVisualSizeChange = true;
            }
        }

        public bool IsLocked { get => isLocked; set => isLocked = value; }

        public bool Notification
        {
            get => notification;
            set
            {
                notification = value;
                _hasPendingVisualSizeChange = true;
            }
        }

        public bool HasPendingVisualSizeChange
        {
            get => _hasPendingVisualSizeChange;
            set
            {
                _hasPendingVisualSizeChange = value;
                if (_hasPendingVisualSizeChange)
                    ExpandedSize = -1;//reset the expanded size cache
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
            }
        }

        public TG_ScriptablePredefinedDrink Drink { get => drink; set => drink = value; }
    }
}

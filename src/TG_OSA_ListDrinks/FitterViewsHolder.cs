using Com.TheFallenGames.OSA.CustomParams;
using UnityEngine;

namespace _TorroVia.CoffeeTalk2.Smartphone.DrinkApp
{
    /// <summary>
    /// A hidden copy of the drink list's item, kept in the viewport, that the adapter fills with a model
    /// to measure how tall the item grows when its description is opened.
    /// </summary>
    public class FitterViewsHolder : DrinkAppListItemViewsHolder
    {
        private readonly BaseParamsWithPrefab _params;

        public FitterViewsHolder(BaseParamsWithPrefab parameters)
        {
            _params = parameters;
        }

        public override void CollectViews()
        {
            base.CollectViews();

            root.gameObject.name = "Fitter";
            CanvasGroup canvasGroup = root.gameObject.AddComponent<CanvasGroup>();
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        /// <summary>
        /// Gives the fitter the size of the list's items, at least the default item size high, before it is measured.
        /// </summary>
        public void SetRootSizeDelta()
        {
            Vector2 size = DrinkAppListAdapter.sizeDeltaOri;
            root.sizeDelta = new Vector2(size.x, Mathf.Max(size.y, _params.DefaultItemSize));
        }
    }
}

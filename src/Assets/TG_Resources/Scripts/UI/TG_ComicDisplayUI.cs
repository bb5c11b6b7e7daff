/*
 * One comic thumbnail in the extras menu. SetValues stores its data, description and preview
 * sprite. Hover tells the menu's comic manager this item is selected and swaps blackImage for
 * hoverImage.
 */
using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.UI;



public class TG_ComicDisplayUI : TG_Button

{

    public TG_ScriptableComicData scriptableComicData;

    public Image image;

    public Image hoverImage;

    public Image blackImage;

    public string description;



    public void SetValues(TG_ScriptableComicData value)

    {

        scriptableComicData = value;

        description = value.description;

        image.sprite = value.GetPreviewPicture();

        image.preserveAspect = true;

        // Anchors of 0 to 1 on both axes stretch the image over its parent, while preserveAspect
        // keeps the sprite's ratio inside that area.
        image.rectTransform.anchorMin = new Vector2(0f, 0f);

        image.rectTransform.anchorMax = new Vector2(1f, 1f);

    }



    public override void ButtonOnClickEvent()

    {

        base.ButtonOnClickEvent();

    }



    protected override void MouseHoverEvent()

    {

        base.MouseHoverEvent();



        if (TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager != null)

        {

            TG_GenericSingelton<TG_MainMenuManager>.Instance.extrasMenuPanel.comicMenuManager.SetCurrentSelectItem(this);

            image.preserveAspect = true;

            blackImage.enabled = false;

            hoverImage.enabled = true;

        }

    }



    /// <summary>
    /// Restores blackImage even when hover did nothing because no comic manager existed.
    /// </summary>
    public override void MouseUnHoverEvent()

    {

        base.MouseUnHoverEvent();



        blackImage.enabled = true;

        hoverImage.enabled = false;

    }

}

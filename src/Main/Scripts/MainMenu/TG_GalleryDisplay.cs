/*
 * Shows one gallery entry as a button in the extras menu. SetValues fills it from gallery data,
 * and the layout depends on whether the entry is unlocked. Hovering it makes it the gallery
 * manager's current item and shows the hover frame. The first hover of an unlocked, unviewed entry
 * also saves it as viewed in the profile data.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_GalleryDisplay : TG_Button
{
    public string galleryKey;
    public Image image;
    public Image hoverImage;
    public Image notifImage;
    public string description;
    public bool isUnlocked;

    public void SetValues(TG_ScriptableGalleryData value, bool isUnlocked, bool viewed)
    {
        galleryKey = value.galleryItemKey;
        this.isUnlocked = isUnlocked;
        description = value.description;
        image.sprite = value.galleryPicture;
        image.preserveAspect = true;
        image.SetNativeSize();
        // The notification badge shows only while the entry has not been viewed.
        notifImage.gameObject.SetActive(!viewed);
        
        // An unlocked picture is stretched to the full height of its parent and stays centred
        // horizontally.
        if (isUnlocked)
        {
            image.rectTransform.anchorMin = new Vector2(0.5f, 0.0f);
            image.rectTransform.anchorMax = new Vector2(0.5f, 1.0f);
            image.rectTransform.offsetMax = new Vector2(image.rectTransform.offsetMax.x, 0f);
            image.rectTransform.offsetMin = new Vector2(image.rectTransform.offsetMin.x, 0f);
        }
        else
        {
            image.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            image.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            // SetNativeSize has just reset the size, so this gives three times the sprite's native
            // size. A 100x80 sprite becomes 300x240, centred on its parent.
            image.rectTransform.sizeDelta *= 3f;
        }
    }

    public override void ButtonOnClickEvent()
    {
        base.ButtonOnClickEvent();
    }

    protected override void MouseHoverEvent()
    {
        base.MouseHoverEvent();

        // Hover side effects run only when a gallery manager is assigned; the base hover still
        // runs without one.
        if (TG_MainMenuManager.Instance.extrasMenuPanel.galleryManager != null)
        {
            TG_MainMenuManager.Instance.extrasMenuPanel.galleryManager.SetCurrentSelectItem(this);
            
            image.preserveAspect = true;
            hoverImage.enabled = true;

            // Only unlocked entries with a visible badge are marked viewed. Hiding the badge
            // afterwards stops the profile from being written again on later hovers.
            if(isUnlocked && notifImage.gameObject.activeSelf)
            {
                TG_Static.profileData.SetGalleyUnlockDataViewed(galleryKey, true);
                notifImage.gameObject.SetActive(false);
            }
        }
    }

    public override void MouseUnHoverEvent()
    {
        base.MouseUnHoverEvent();
        hoverImage.enabled = false;
    }
}

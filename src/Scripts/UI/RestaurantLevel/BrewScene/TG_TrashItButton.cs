/*
 * Extends TG_Button with a counter label, written as "x" followed by the number, and a trash icon
 * that can be swapped. The animated path types the new label over 0.3 seconds with DOTween and
 * returns early, so the label is not also set at once.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_TrashItButton : TG_Button
{
    [SerializeField]
    private Text remainingText;
    [SerializeField]
    public Image trashImage;

    public void SetRemainingTrashText(int remainingTrash, bool withAnimation = false)
    {
        if (withAnimation)
        {
            remainingText.DOText($"x{remainingTrash}", .3f);
            return;
        }
       
        remainingText.text = $"x{remainingTrash}";
        
    }


    public void SetImage(Sprite sprite)
    {
        trashImage.sprite = sprite;
    }

    public void SetActiveRemainingText(bool isActive)
    {
        remainingText.gameObject.SetActive(isActive);
    }
}

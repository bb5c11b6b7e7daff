using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_PopUpLoadLastPlayedUI : TG_PopUpUI
{
    /*
    * Set text on info text txt
    */

    public Text infoText;

    /*
   * Set default image to preview last save
   */
    [SerializeField]
    private Image previewLastSaveImage;

    public void SetPreviewSaveImage (Sprite previewSaveSprite)
    {
        if(previewSaveSprite)
        {
            previewLastSaveImage.sprite = previewSaveSprite;
            previewLastSaveImage.gameObject.SetActive(true);
        }
        else
        {
            previewLastSaveImage.gameObject.SetActive(false);
        }
    }

    /*
    * Set info text
    */
    public void SetInfoText (string text)
    {
        infoText.text = text;
    }
}

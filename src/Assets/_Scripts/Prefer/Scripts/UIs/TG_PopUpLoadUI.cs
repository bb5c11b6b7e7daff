/*
 * Fills a load pop-up with one character image per sprite passed in and sets its info text. The
 * serialized image list works as a growing pool: existing images get new sprites and are shown,
 * surplus ones are hidden, and missing ones are cloned from the first image under the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_PopUpLoadUI : TG_PopUpUI
{
    /*
    * Set text on info text txt
    */

    public Text infoText;

    [SerializeField]
    private Transform characterAppearingContainer;

    [SerializeField]
    private List<Image> characterAppearingImage;

    public void SetCharacterAppearingImage (params Sprite[] spriteCharacterArray)
    {
        int currentListCount = characterAppearingImage.Count;
        int characterArrayCount = spriteCharacterArray.Length;

        // With 3 images and 2 sprites, images 0 and 1 show the sprites and image 2 is hidden; with
        // no sprites every image is hidden.
        if(characterArrayCount <= currentListCount)
        {
            for (int i = 0; i < currentListCount; i++)
            {
                if(i < characterArrayCount)
                {
                    characterAppearingImage[i].sprite = spriteCharacterArray[i];
                    characterAppearingImage[i].gameObject.SetActive(true);
                }
                else
                {
                    characterAppearingImage[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < characterArrayCount; i++)
            {
                if(i < currentListCount)
                {
                    characterAppearingImage[i].sprite = spriteCharacterArray[i];
                    characterAppearingImage[i].gameObject.SetActive(true);
                }
                else
                {
                    Image instantiateImage = Instantiate(characterAppearingImage[0], characterAppearingContainer);
                    instantiateImage.sprite = spriteCharacterArray[i];
                    instantiateImage.gameObject.SetActive(true);
                    // Kept in the list, so a later call with fewer sprites hides this clone rather
                    // than creating another.
                    characterAppearingImage.Add(instantiateImage);
                }
            }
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

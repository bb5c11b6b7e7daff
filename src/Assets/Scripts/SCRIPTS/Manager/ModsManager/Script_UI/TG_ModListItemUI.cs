/*
 * Shows one mod's name, description, joined tag list and image on a list entry, and routes its
 * button click to an action the caller supplies. SetModData fills the fields and swaps the click
 * listener. The hover overrides select the button and toggle a highlight image. ResetNavigation
 * turns off the button's navigation.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using DG.Tweening;

public class TG_ModListItemUI : TG_Button
{
    [SerializeField]
    private Text modnameText;
    [SerializeField]
    private Text modDescrioptionText;
    [SerializeField]
    private Text modTagText;
    [SerializeField]
    private Image modImage;
    [SerializeField]
    private Image hoverImage;
    [SerializeField]
    private Image blurImage;

    [HideInInspector]
    private ModData modData;
    public ModData ModData
    {
        get {  return modData; }
        set {  modData = value; }
    }
    
    public Button Button
    {
        get { return button; }
        set { button = value; }
    }
    public void SetModData(ModData modData,System.Action onButtonClick)
    {
        this.modData = modData;
        modnameText.text = modData.Modname;
        modDescrioptionText.text = modData.ModDescription;
        modnameText.text = modData.Modname;
        modTagText.text = "";
        // Tags are joined with ", " between entries, so ["Maps","Skins"] gives "Maps, Skins"; an
        // empty list leaves the text empty.
        for(int i = 0; i < modData.ModsList.Count;i++)
        {
            modTagText.text += (i == 0) ? modData.ModsList[i] : ", " + modData.ModsList[i];
        }
        modImage.sprite = modData.ModSprite;
        // Clearing earlier listeners first stops a reused item from also firing the callback from
        // a previous SetModData call.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(()=>
        {
            onButtonClick();
        });
    }
    public void ResetNavigation()
    {
        // A default Navigation with mode None keeps the button out of automatic directional
        // navigation.
        Navigation newNavigation = default;
        newNavigation.mode = Navigation.Mode.None;
        button.navigation = newNavigation;
    }
    protected override void MouseHoverEvent()
    {
        base.MouseHoverEvent();
        button.OnSelect(null);
        // Selecting on hover keeps the selected entry matched to the entry under the pointer.
        button.Select();
        hoverImage.gameObject.SetActive(true);
    }
    public override void MouseUnHoverEvent()
    {
        base.MouseUnHoverEvent();
        hoverImage.gameObject.SetActive(false);
            button.OnSelect(null);
    }
    public void SetActiveBlurImage(bool active)
    {
        blurImage.gameObject.SetActive(active);
    }
}

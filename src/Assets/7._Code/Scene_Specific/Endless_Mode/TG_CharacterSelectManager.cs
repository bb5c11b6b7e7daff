/*
 * Builds a character picker from the profile's unlocked characters, keeping only those found in
 * the library asset. The open button shows the canvas, focuses the first item for joystick users
 * and enters ENDLESS_CHARACTER_SELECT; choosing a character sets the free-brew character and
 * responses on the drink manager, then closing hides the canvas, returns to BREWING and reselects
 * an ingredient. Explicit two-row navigation is wired once the item list is complete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_CharacterSelectManager : MonoBehaviour
{

    [SerializeField] private Button _openCharacterSelectButton;
    public Button OpenCharacterSelectButton { get => _openCharacterSelectButton; }

    [SerializeField] private Button _closeCharacterSelectButton;
    public Button CloseCharacterSelectButton { get => _closeCharacterSelectButton; }

    [SerializeField] private TG_CharacterDataLibrarySO _characterDataPoolLibrarySo;

    [SerializeField] private TG_CharacterSelectItemUI prefabCharacterItem;
    [SerializeField] private RectTransform characterItemContainer;

    [SerializeField] private GameObject _characterSelectCanvas;

    /// <summary>
    /// Created and filled in Start; SelectCharacterUI reads it, so it must not be called before
    /// Start has run.
    /// </summary>
    private List<TG_CharacterSelectItemUI> characterUIList;

    // Start is called before the first frame update
    void Start()
    {
        OpenCharacterSelectButton.onClick.AddListener(() =>
        {
            _characterSelectCanvas.SetActive(true);

            // Gives controller navigation a starting item; mouse users get no preselection.
            if (TG_GenericSingelton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                SelectCharacterUI();
            }

            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.ENDLESS_CHARACTER_SELECT);
        });

        CloseCharacterSelectButton.onClick.AddListener(() =>
        {
            CloseCharacterSelect();
        });

        InstantiateCharacterUI();
    }

    private void Init()
    {

    }

    private void InstantiateCharacterUI()
    {
        characterUIList = new List<TG_CharacterSelectItemUI>();

        int unlockedCharacterCount = TG_Static.profileData.UnlockedCharacterDataList.Count;
        for (int i = 0; i < unlockedCharacterCount; i++)
        {
            TG_CharacterUnlockedData unlockedCharacterData = TG_Static.profileData.UnlockedCharacterDataList[i];
            TG_ScriptableCharacterData scriptableObject = TG_Static.GetCharacterDataScriptableObject(unlockedCharacterData.Key);
            // Unlocked keys with no scriptable object, or whose character is not in this library,
            // get no button, so the list can be shorter than the unlocked count.
            if (scriptableObject != null && _characterDataPoolLibrarySo.CheckCharacterContains(scriptableObject.characterNameKey))
            {
                TG_CharacterSelectItemUI characterItemUI = Instantiate(prefabCharacterItem, characterItemContainer);
                characterItemUI.CharacterKey = unlockedCharacterData.Key;
                characterItemUI.CharacterImage.sprite = scriptableObject.characterSaveIcon;
                characterItemUI.CharacterImage.preserveAspect = true;
                // scriptableObject is declared inside the loop, so each button's listener captures
                // its own character.
                characterItemUI.CharacterButton.onClick.AddListener(() => {
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.requestDrinkManager.SetFreeBrewModeCharacter(scriptableObject);
                    TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.SetFreeBrewResponses(scriptableObject);
                    CloseCharacterSelect();
                });

                characterUIList.Add(characterItemUI);
            }
        }

        // Runs after the list is complete because each item links to neighbours by index.
        SetNavigation();
    }

    public void SelectCharacterUI()
    {
        // With no buttons, nothing is selected.
        if (characterUIList.Count > 0)
        {
            characterUIList[0].CharacterButton.Select();
        }
    }

    private void CloseCharacterSelect()
    {
        _characterSelectCanvas.SetActive(false);
        TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(TG_GameStateManager.State.BREWING);

        TG_GenericSingelton<TG_EndlessModeManager>.Instance.drinkManager.SelectAnyInteractableIngredient();
    }

    /// <summary>
    /// Lays items out as two rows: half is count divided by two, rounded up, so up and down jump by
    /// half. For 5 items half is 3: item 1 gets left 0, right 2 and down 4 but no up; item 2 gets
    /// right 3, since left and right only check the list bounds and run across the row break, and
    /// no down because 5 is out of range.
    /// </summary>
    private void SetNavigation()
    {
        int count = characterUIList.Count;
        int ceil = count % 2;
        int half = count / 2 + ceil;
        for (int i=0;i<count;i++)
        {
            int left = i - 1;
            int right = i + 1;
            int up = i - half;
            int down = i + half;

            TG_CharacterSelectItemUI curCharacterUIItem = characterUIList[i];

            Navigation navigation = new Navigation();
            // Explicit mode means only the neighbours set below are reachable; unset directions do
            // not move focus.
            navigation.mode = Navigation.Mode.Explicit;
            if (left >= 0)
            {
                navigation.selectOnLeft = characterUIList[left].CharacterButton;
            }

            if (right < count)
            {
                navigation.selectOnRight = characterUIList[right].CharacterButton;
            }

            if (up >= 0)
            {
                navigation.selectOnUp = characterUIList[up].CharacterButton;
            }

            if (down < count)
            {
                navigation.selectOnDown = characterUIList[down].CharacterButton;
            }

            curCharacterUIItem.CharacterButton.navigation = navigation;
        }
    }

    /// <summary>
    /// Controls both clickability and visibility of the open button.
    /// </summary>
    public void ToggleCharacterSelectButton(bool value)
    {
        OpenCharacterSelectButton.interactable = value;

        OpenCharacterSelectButton.gameObject.SetActive(value);
    }

    // Update is called once per frame
    void Update()
    {

    }
}

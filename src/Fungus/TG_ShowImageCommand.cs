/*
 * Fungus command that shows an image and its description through the dialogue manager's image UI,
 * switching the game to SHOW_IMAGE and turning on the inventory skip state while it is up. OnEnter
 * records the state that was active beforehand, and the overridden Continue restores it. That
 * Continue is handed to the image UI as its completion callback, so the flowchart resumes when the
 * image UI invokes it. Without an image asset the command passes straight on.
 */
using Fungus;
using UnityEngine;

[CommandInfo("Custom", "Show Image Command", "")]
public class TG_ShowImageCommand : Command
{
    [SerializeField] public TG_ShowImageScriptableObject imageScriptableObject;
    [SerializeField] private TG_GameStateManager.State previousState;
    private TG_InventoryManager inventoryManager;
    public override void OnEnter()
    {
        if (imageScriptableObject)
        {
            previousState = TG_GenericSingelton<TG_GameStateManager>.Instance.currentState;
            // If entered during a tween, the state from before the tween is kept, so the game does
            // not return to TWEENING afterwards.
            if (previousState == TG_GameStateManager.State.TWEENING)
            {
                previousState = TG_GenericSingelton<TG_GameStateManager>.Instance.previousState;
            }

            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(
                TG_GameStateManager.State.SHOW_IMAGE);
            
            inventoryManager = TG_GenericSingelton<TG_InventoryManager>.Instance;
            if (inventoryManager)
            {
                inventoryManager.InventoryUIManager.ToggleSkipState(true);
                inventoryManager.InventoryUIManager.CloseDrawer();
            }

            var flow = GetFlowchart();
            TG_GenericSingelton<TG_GameManager>.Instance.dialogueManager.showImageUI.ShowImage(flow,
                imageScriptableObject.imageSprite, "", 
                imageScriptableObject.DescriptionText, imageScriptableObject.waitTime,
                imageScriptableObject.waitInput, Continue);

            imageScriptableObject.UnlockAllUnlockableContent();
        }
        else
        {
            // Calls the base directly and skips the state restore, since no state was changed.
            base.Continue();
        }
    }

    public override string GetSummary()
    {
        if (!imageScriptableObject)
        {
            return "";
        }
        return imageScriptableObject.name;
    }
    
    public override void Continue()
    {
        if (inventoryManager)
        {
            inventoryManager.InventoryUIManager.ToggleSkipState(false);
        }

        // When coming from the inventory, the close-inventory event is raised instead of setting
        // the state directly.
        if (previousState == TG_GameStateManager.State.INVENTORY)
        {
            inventoryManager.InventoryUIManager.InvokeOnAfterCloseInventoryEvent();
        }
        else
        {
            TG_GenericSingelton<TG_GameStateManager>.Instance.ChangeGameState(previousState);
        }

        base.Continue();
    }
}

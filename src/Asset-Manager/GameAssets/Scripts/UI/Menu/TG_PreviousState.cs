/*
 * Keeps a game state value on a component, settable in the inspector.
 */
using UnityEngine;

public class TG_PreviousState : MonoBehaviour
{
    public TG_GameStateManager.State lastActiveState;

    public void BackToPreviousState()
    {
    }
}

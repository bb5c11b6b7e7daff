/*
 * Abstract asset base that holds serialized dialogue lines and leaves it to each subclass what
 * GetDialogues returns.
 */
using UnityEngine;

[System.Serializable]
public abstract class TG_DialogueContainerScriptableObject : ScriptableObject
{
    [SerializeField] protected string[] dialogueStrings;

    public abstract string[] GetDialogues();
}

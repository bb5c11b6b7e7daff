/*
 * Base for assets that carry out an unlock when Unlock is called.
 */
using UnityEngine;

public abstract class TG_UnlockableSOBase : ScriptableObject
{
    public abstract void Unlock();
}

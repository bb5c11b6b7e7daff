/*
 * Plays the inspector-assigned drawer open and close clips through the shared audio manager
 * instance.
 */
using UnityEngine;

public class TG_InventoryAudioManager : MonoBehaviour
{
    [SerializeField] private AudioClip _openDrawerSFX;
    [SerializeField] private AudioClip _closeDrawerSFX;

    public void PlayOpenDrawerSfx()
    {        
        // Each call looks up the singleton instance again instead of caching it.
        TG_GenericSingelton<TG_AudioManager>.Instance.PlaySfx(_openDrawerSFX);
    }

    public void PlayCloseDrawerSfx()
    {
        TG_GenericSingelton<TG_AudioManager>.Instance.PlaySfx(_closeDrawerSFX);
    }
}

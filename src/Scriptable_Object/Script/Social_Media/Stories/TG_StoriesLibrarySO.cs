/*
 * Asset type that holds a library of social media stories data assets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_StoriesLibrarySO", menuName = "Scriptable Objects/Stories Data/New Stories Library SO", order = 1)]
public class TG_StoriesLibrarySO : ScriptableObjectLibraryBase<TG_SocialMediaStoriesDataSO>
{
}

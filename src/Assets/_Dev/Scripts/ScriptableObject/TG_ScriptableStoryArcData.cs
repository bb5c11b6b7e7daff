using UnityEngine;

/// <summary>
/// This structure is used to store the arc key and the ending sprites of a story arc
/// </summary>
[CreateAssetMenu(fileName = "StoryArcData", menuName = "Scriptable Objects/Story Arc Data/New Story Arc Data",order = 4)]
public class TG_ScriptableStoryArcData : ScriptableObject
{
    public string arcKey;
    public Sprite bgEndingSprite;
    public Sprite normalEndingSprite;
    public Sprite goodEndingSprite;
    public bool animateSprite;
}

/// <summary>
/// The dialogue writer's speed (characters a second); its lower-case name + "TextSpeed" is its generalUI term.
/// </summary>
public enum DialogueSpeed
{
    SLOW = 30,
    DEFAULT = 60,
    FAST = 120
}

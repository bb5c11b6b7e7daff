/// <summary>
/// Pairs a characterName string with an unknownName string.
/// </summary>
public class TG_CharacterNameLocalizationData {
    public string characterName;
    public string unknownName;
}

using Fungus;

// Makes a dialogue text shown outside a Say command read as a Say would show it: the flowchart's {$variables} filled in.
public static class FungusCustomTagDialogueNormalize
{
    public static string NormalizeText(Flowchart flowchart, string displayText)
    {
        return flowchart != null ? flowchart.SubstituteVariables(displayText) : displayText;
    }
}

/*
 * Extension methods that find which TextMeshPro link lies under the pointer, tint that link's
 * characters and underline, and then undo the tint. GetLinkIndex yields a link index or -1, and
 * GetLink, ChangeLinkColor and ResetLinkColor all treat -1 as no link. ChangeLinkColor returns the
 * per-character vertex colors it overwrote. ResetLinkColor expects that same list back for the
 * same link index, matched by position, so the text must not be regenerated between the two calls.
 */
using System.Collections.Generic;
using TMPro;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;

public static class TextMeshProExt
{
    public static string GetLink( this TextMeshProUGUI text, int index )
    {
        if( index == -1 )
        {
            return null;
        }

        var link = text.textInfo.linkInfo[index];

        return link.GetLinkID();
    }

    public static int GetLinkIndex( this TextMeshProUGUI text )
    {
        var Input_mousePos = InputUtils.GetMousePosition();
        // Screen Space Overlay canvases need a null camera for the hit test. Other render modes
        // use the canvas's world camera to map the pointer position.
        var Input_Camera = text.canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : text.canvas.worldCamera;

        return TMP_TextUtilities.FindIntersectingLink( text, Input_mousePos, Input_Camera );
    }

    public static void ResetLinkColor( this TextMeshProUGUI text, int index, List<Color32[]> startColors )
    {
        if( index == -1 || startColors == null )
        {
            return;
        }

        var link = text.textInfo.linkInfo[index];
        var lastUnderlineVertexIndex = -1;
        for( int i = 0; i < link.linkTextLength; i++ )
        {
            var charIndex = link.linkTextfirstCharacterIndex + i;
            var charinfo = text.textInfo.characterInfo[charIndex];

            var meshIndex = charinfo.materialReferenceIndex;
            var vertexIndex = charinfo.vertexIndex;
            var vertices = text.textInfo.meshInfo[meshIndex].colors32;

            if( charinfo.isVisible )
            {
                // startColors[i] lines up with the i-th character of the link, as ChangeLinkColor
                // recorded it. Only visible characters have their four quad corners restored.
                vertices[vertexIndex] = startColors[i][0];
                vertices[vertexIndex + 1] = startColors[i][1];
                vertices[vertexIndex + 2] = startColors[i][2];
                vertices[vertexIndex + 3] = startColors[i][3];
            }

            // Neighbouring characters on one underline share an underline vertex index, so
            // lastUnderlineVertexIndex makes each segment be recolored once. The segment takes the
            // first corner color saved for the character that starts it.
            if( charinfo.isVisible && charinfo.underlineVertexIndex > 0
                && charinfo.underlineVertexIndex != lastUnderlineVertexIndex
                && charinfo.underlineVertexIndex < vertices.Length )
            {

                lastUnderlineVertexIndex = charinfo.underlineVertexIndex;
                for( int j = 0; j < 4 * 3; j++ )
                {
                    vertices[lastUnderlineVertexIndex + j] = startColors[i][0];
                }
            }
        }

        // This pushes the edited color arrays to the rendered meshes; without it the changes stay
        // in textInfo only.
        text.UpdateVertexData( TMP_VertexDataUpdateFlags.All );
    }

    public static List<Color32[]> ChangeLinkColor( this TextMeshProUGUI text, int index, Color32 color )
    {
        if( index == -1 )
        {
            return null;
        }

        var startColors = new List<Color32[]>();

        var link = text.textInfo.linkInfo[index];
        var lastUnderlineVertexIndex = -1;
        for( int i = 0; i < link.linkTextLength; i++ )
        {
            var charIndex = link.linkTextfirstCharacterIndex + i;
            var charinfo = text.textInfo.characterInfo[charIndex];

            var meshIndex = text.textInfo.characterInfo[charIndex].materialReferenceIndex;
            var vertexIndex = text.textInfo.characterInfo[charIndex].vertexIndex;
            var vertices = text.textInfo.meshInfo[meshIndex].colors32;

            // Original colors are saved for every character in the link, visible or not, so the
            // list index matches the character offset that ResetLinkColor uses.
            startColors.Add( new Color32[]
            {
                vertices[vertexIndex],
                vertices[vertexIndex + 1],
                vertices[vertexIndex + 2],
                vertices[vertexIndex + 3]
            });

            if( charinfo.isVisible )
            {
                vertices[vertexIndex] = color;
                vertices[vertexIndex + 1] = color;
                vertices[vertexIndex + 2] = color;
                vertices[vertexIndex + 3] = color;
            }

            if( charinfo.isVisible && charinfo.underlineVertexIndex > 0
                && charinfo.underlineVertexIndex != lastUnderlineVertexIndex
                && charinfo.underlineVertexIndex < vertices.Length )
            {

                lastUnderlineVertexIndex = charinfo.underlineVertexIndex;
                for( int j = 0; j < 4 * 3; j++ )
                {
                    vertices[lastUnderlineVertexIndex + j] = color;
                }
            }
        }

        text.UpdateVertexData( TMP_VertexDataUpdateFlags.All );

        return startColors;
    }


}

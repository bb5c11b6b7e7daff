/*
 * Lets a clicked character start a stored Fungus block. SetNextDialogue stores the flowchart and
 * block, SetReadyToChat arms the click and shows the marker, and a click while armed runs the
 * block once, then hides the marker and disarms.
 */
using System;
using Fungus;
using UnityEngine;

public class TG_CharacterScript : MonoBehaviour
{
    public String characterID;
    public String _targetBlock;
    public Flowchart _targetFlowchart;
    public bool readyToChat;
    public GameObject chatMarker;
    public bool mouseIsOverCharacter;

    public void SetNextDialogue(Flowchart targetFlowchart, String targetBlock)
    {
        _targetBlock = targetBlock;
        _targetFlowchart = targetFlowchart;
    }

    void OnMouseDown()
    {
        // Clicks made while not armed do nothing, so a block runs at most once per arming.
        if (readyToChat)
        {
            _targetFlowchart.ExecuteBlock(_targetBlock);
            chatMarker.SetActive(false);
            readyToChat = false;
        }
    }

    public void SetReadyToChat(bool ready)
    {
        readyToChat = ready;
        chatMarker.SetActive(true);
    }

    void OnMouseOver()
    {
        mouseIsOverCharacter = true;
    }

    void OnMouseExit()
    {
        mouseIsOverCharacter = false;
    }
}

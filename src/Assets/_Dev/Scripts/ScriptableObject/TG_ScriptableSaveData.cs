using System.Collections.Generic;
using Fungus;
using UnityEngine;


/// <summary>
/// This structure is used to store data On Game when user played the game
/// </summary>
[CreateAssetMenu(fileName = "SaveData", menuName = "New Save Data",order = 4)]
public class TG_ScriptableSaveData : ScriptableObject
{
    [SerializeField]
    public Flowchart runningFlowchart;
    [SerializeField]
    public Block runningBlock;
    [SerializeField]
    public int runningCommandIdx;

    [SerializeField]
    public List<Character> listChara;
    
    [SerializeField]
    public AudioClip playingBgm;
    
    

    public string runningFlowchartLocID;
    public string runningBlockName;

}

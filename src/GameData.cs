/*
 * Singleton component that indexes the serialized Jobs array by position and the ButtonIcons array
 * by input, and tracks joined players both in join order and by joystick id. NewActivePlayer adds
 * to both player collections, and ResetActivePlayers clears both along with the battle UI's
 * panels. The lookups only work after Awake has filled the indexes.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

//simple class to hold "active players" state info.
[Serializable]
public class GameData : MonoBehaviour
{

    
    [SerializeField]
    protected Job[] Jobs;

    [SerializeField]
    protected Sprite[] ButtonIcons;

    //index from id to Data Entry
    private Dictionary<int, Job> IndexJobList = new Dictionary<int, Job>();
    private Dictionary<InputManager.inputs, Sprite> IndexedButtonIcons = new Dictionary<InputManager.inputs,Sprite>();

    public List<ActivePlayer> ActiveList = new List<ActivePlayer>();
    public Dictionary<int, ActivePlayer> IndexPlayersByJoyId = new Dictionary<int, ActivePlayer>();

    //Handles the Singleton Pattern
    private static GameData _instance = null;
    public static GameData instance
	{
        get { return _instance; }
	}

    void Awake()
    {
        //Use Singleton Pattern
        if (_instance == null)
        {
            // A second instance returns here before indexing, so only the first GameData builds
            // the dictionaries.
            _instance = this;
        }
        else
            return;


        //index job list
        for (int i = 0; i < Jobs.Length;i++)
        {
            // Job ids are array positions, so valid ids run from 0 to Jobs.Length - 1.
            IndexJobList[i] = Jobs[i];
        }

        
        //index button icons
        IndexedButtonIcons[InputManager.inputs.A] = ButtonIcons[0];
        // ButtonIcons must hold at least six sprites in the order A, B, X, Y, Select, Start, or
        // this indexing throws.
        IndexedButtonIcons[InputManager.inputs.B] = ButtonIcons[1];
        IndexedButtonIcons[InputManager.inputs.X] = ButtonIcons[2];
        IndexedButtonIcons[InputManager.inputs.Y] = ButtonIcons[3];
        IndexedButtonIcons[InputManager.inputs.Select] = ButtonIcons[4];
        IndexedButtonIcons[InputManager.inputs.Start] = ButtonIcons[5];

    }


    void Start ()
    {

	}



	// Update is called once per frame
	void Update () {
	
	}

    public int totalJobs
    {
        get { return Jobs.Length; }
    }

    public bool validJobId(int id)
    {
        return IndexJobList.ContainsKey(id);
    }

    public Job getJob(int id)
    {
        return IndexJobList[id];
    }

    public Sprite getButtonIcon(InputManager.inputs input)
    {
        // Stick inputs such as LA_X have no icon; the warning is logged, but the lookup below
        // still throws KeyNotFoundException.
        if(!IndexedButtonIcons.ContainsKey(input))
        {
            Debug.LogWarning("WTF --" + input.ToString());
        }
        return IndexedButtonIcons[input];
    }



    //Reset all settings and Initial loading Data for when we enter Title Menu again
    public void ResetActivePlayers()
    {

        ActiveList.Clear();
        IndexPlayersByJoyId.Clear();
        //Clear all PanelData
        UI_Battle.instance.ClearPlayerPanels();

    }


    public ActivePlayer NewActivePlayer(int player , int joyid)
    {
        ActivePlayer activePlayer = new ActivePlayer(player,joyid);
        // A repeated joyid replaces the dictionary entry, but ActiveList still gains a second
        // entry for it.
        IndexPlayersByJoyId[joyid] = activePlayer;
        ActiveList.Add(activePlayer);
        return activePlayer;
    }

    public ActivePlayer GetPlayer(int JoyId)
    {
        // Throws for an unregistered joystick; ValidPlayerId checks this first.
        return IndexPlayersByJoyId[JoyId];
    }

    public bool ValidPlayerId(int JoyId)
    {
        return IndexPlayersByJoyId.ContainsKey(JoyId);
    }


    public bool AllReady()
    {
        // With no players this returns false; otherwise it is true only if every player has
        // playerReady set, and the loop checks all of them without stopping early.
        if (ActiveList.Count == 0)
        {
            return false;
        }

        bool output = true;

        foreach(ActivePlayer player in ActiveList)
        {
            if(!player.playerReady)
            {
                output = false;
            }
        }

        return output;
    }

}

[Serializable]
public class Job
{
    public string Name;
    public Sprite Portrait;
    public Sprite Map_Idle;
    public Sprite Map_Victory;
    public GameObject PlayerPrefab;
}

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;


/// <summary>
/// Drives the party map: owns the avatar icons, runs the face-button travel vote, walks the party
/// to the winning node and hands off to the event step.
/// </summary>
public class UI_Map : MonoBehaviour
{
    public GameObject EV_Map;
    public GameObject EV_Panel;
    public Text EV_StoryText ;
    public Text EV_TimerText;
    public VoteOption[] EV_Options;

    public GameObject PlayerIconPrefab;
    public GameObject MapStartNode;
    public Text MapText;
    
    //Map State Vars//
    private mapState currentState;
    private mapNode currentNode ;
    private mapNode travelNode;
    private int CharIconSize = 50;
    private List<GameObject> PlayerIcons = new List<GameObject>();
    //Poll Vars//
    private InputManager.inputs[] mapInputList = new InputManager.inputs[4] { InputManager.inputs.A, InputManager.inputs.B, InputManager.inputs.X, InputManager.inputs.Y };
    /// <summary>
    /// Maps a choice slot index (0..3) to the face button that votes for it, so the i-th next node
    /// is always paired with A, B, X, Y in that order.
    /// </summary>
    private Dictionary<int, InputManager.inputs> InputVoteValues = new Dictionary<int, InputManager.inputs>();
    /// <summary>
    /// One entry per joystick that has voted; its presence is what stops a player from changing or
    /// repeating a vote.
    /// </summary>
    private Dictionary<int, InputManager.inputs> PlayerVotesByJoyId = new Dictionary<int, InputManager.inputs>();
    private Dictionary<InputManager.inputs, mapNode> NodeByAssignedInput = new Dictionary<InputManager.inputs, mapNode>();
    private Dictionary<InputManager.inputs, int> NodeVoteCount = new Dictionary<InputManager.inputs, int>();
    

    //Handles the Singleton Pattern
    private static UI_Map _instance = null;
    public static UI_Map instance
	{
        get { return _instance; }
	}

    public enum mapState {Idle,NodeVote,EventVote };

    /// <summary>
    /// Only the first instance becomes the singleton; a later one returns before building the vote
    /// index, so it holds an empty InputVoteValues.
    /// </summary>
    void Awake()
    {
        //Use Singleton Pattern
        if (_instance == null)
        {
            _instance = this;
        }
        else
            return;

        //Initialize Index of Assigned Inputs to be used by Voters
        for(int i = 0; i < mapInputList.Length;i++)
        {
            InputVoteValues[i] = mapInputList[i];
        }

    }

    void Start ()
    {

	
	}

	/// <summary>
	/// Only NodeVote and EventVote poll each frame; Idle covers the walk between nodes so presses
	/// during the tween are ignored.
	/// </summary>
	void Update ()
    {
        switch(currentState)
        {
            case mapState.NodeVote:
                {
                    Poll_Travel();
                    break;
                }

            case mapState.EventVote:
                {
                    Poll_Event();
                    break;
                }

            default: { break; }
        }
	}

    //Init Map by Visualizing Player Avatars and Spawning them Nearby
    public void InitMap()
    {
        currentNode = MapStartNode.GetComponent<mapNode>();
        
        //create hero icons for all heroes
        foreach(ActivePlayer player in GameData.instance.ActiveList)
        {
            // One icon per active player, in ActiveList order; PlayerIcons index i therefore lines
            // up with ActiveList index i.
            GameObject icon = Instantiate(PlayerIconPrefab) as GameObject;
            icon.transform.SetParent(EV_Map.transform,false);

            //Set all of the initial movements to the start node
            icon.transform.DOLocalMove(currentNode.gameObject.transform.localPosition, 0.1f, false);
            PlayerIcons.Add(icon);
        }

     

        //Start First Vote
        StartTravelVote();

    }

    //Reset all Votes for a new Vote
    void resetPollData()
    {
        PlayerVotesByJoyId.Clear();
        NodeVoteCount.Clear();
        NodeByAssignedInput.Clear();

    }

    //Open the Travel Vote
    public void StartTravelVote()
    {
        // Clearing first matters because NodeByAssignedInput from the previous node would
        // otherwise accept buttons for nodes no longer offered.
        resetPollData();
        MapText.text = "Travel";

        //Move player avatars near the node
        float curx = currentNode.gameObject.transform.localPosition.x + CharIconSize;
        for (int i = 0; i < PlayerIcons.Count;i++)
        {

            Debug.Log("StartTravelVote1");
            GameObject icon = PlayerIcons[i];
            float speed = 0.1f;
            // Icons line up to the right of the node, one icon width plus a 3 unit gap apart: with
            // size 50, icon 2 sits at node x + 50 + 106 = node x + 156.
            float nextXpos = curx + ((CharIconSize + 3) * i);
            icon.transform.DOLocalMoveX(nextXpos, speed, false).SetDelay(speed * 1).OnStart(() => { WalkBounce(icon,speed); });
        }

        //Setup Possible Choices from this node and pair them with a Input Button Vote.
        for(int i = 0; i < currentNode.nextNodes.Length; i++)
        {
            mapNode node = currentNode.nextNodes[i];
            node.button.sprite = GameData.instance.getButtonIcon(InputVoteValues[i]);
            NodeByAssignedInput[InputVoteValues[i]] = node;

        }

        currentState = mapState.NodeVote;

    }

    //Open VoteEvent Started on the Next Node
    public void StartEventVote()
    {
        Debug.Log("EVENT VOTE");
        currentState = mapState.EventVote;
    }

    //Move Party from one node to another
    void MoveParty(mapNode from, mapNode to,TweenCallback callback = null)
    {
        float speed = 1.2f;
        for (int i = 0; i < PlayerIcons.Count; i++)
        {
            Debug.Log("dskjfkjsdnfkjsdnf");
            GameObject icon = PlayerIcons[i];
            // Only the last icon, which starts last, hands on once the whole party has arrived.
            TweenCallback arrived = i == PlayerIcons.Count - 1 ? callback : null;
            //move to start
            icon.transform.DOLocalMove(from.gameObject.transform.localPosition,0.1f,false).SetDelay(0.1f * i).OnComplete(() =>
            {
                icon.transform.DOLocalMove(to.gameObject.transform.localPosition, speed, false).OnStart(() => { WalkBounce(icon,speed); }).OnComplete(arrived);
            });

        }
      
    }
    //Simple bounch for walking
    void WalkBounce(GameObject player,float totalWalkTime)
    {
        float bounceTime = 0.2f;

        Image playerImg = player.GetComponentInChildren<Image>();
        // Loop count is walk time over bounce time, kept at least 1: a 1.2 s walk gives 6 bounces,
        // a 0.1 s line-up still gives 1.
        playerImg.transform.DOPunchPosition(new Vector3(0, 5, 0), bounceTime, 10, 1, false).SetLoops((int)Mathf.Clamp(totalWalkTime/bounceTime, 1f, 1000f));
    }


    //Polls for votes for nodes. Check Buttons to the Corresponding Nodes above the 
    public void Poll_Travel()
    {

        foreach (InputManager.inputs input in mapInputList)
        {
            // GetButtons reports presses only on the frame they happen, so each press is counted
            // once.
            foreach(int JoyId in InputManager.GetButtons(input))
            {
                //Check Validity of input is correlated
                if(NodeByAssignedInput.ContainsKey(input) && !PlayerVotesByJoyId.ContainsKey(JoyId))
                {
                    //keep track of the player's vote to no be able to change it.
                    PlayerVotesByJoyId[JoyId] = input;

                    //increment vote count
                    if(NodeVoteCount.ContainsKey(input))
                    {
                        NodeVoteCount[input]++;
                    }
                    else
                    {
                        NodeVoteCount[input] = 1;
                    }


                }
             
            }
        }

        //Once We Have Collected enough Votes
        if(PlayerVotesByJoyId.Count == GameData.instance.ActiveList.Count)
        {
            //Find the Node With the most votes.
            List<InputManager.inputs> winningInput = new List<InputManager.inputs>();
            int highScore = 0;
            foreach (KeyValuePair<InputManager.inputs, int> entry in NodeVoteCount)
            {
                //If we are dealing with a new highscore
                if(entry.Value > highScore)
                {
                    winningInput.Clear();
                }
                //If it's a new entry or a tie
                if(entry.Value >= highScore)
                {
                    winningInput.Add(entry.Key);
                    highScore = entry.Value;
                }
            }

            //Pick a random of the best nodes to go to.
            travelNode = NodeByAssignedInput[winningInput[UnityEngine.Random.Range(0, winningInput.Count)]];
            // Leaving NodeVote here prevents Update from re-entering this completion branch while
            // the party walks.
            currentState = mapState.Idle;
            //Move Players from current Node to New Node.
            MoveParty(currentNode, travelNode,StartEventVote);
            currentNode = travelNode;

            
        }
    }


    public void Poll_Event()
    {
        foreach(ActivePlayer player in GameData.instance.ActiveList)
        {

        }

        // Ends the node in the same frame it opens, which sends the party straight into the next
        // travel vote.
        NodeComplete();
    }

    public void NodeComplete()
    {
        StartTravelVote();
    }


}

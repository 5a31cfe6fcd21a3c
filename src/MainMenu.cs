/*
 * Runs the join and job-selection screen. Init shows the main UI and starts the selection loop.
 * Each frame, Update reads the A, B, Select and Start presses for every joystick and updates
 * GameData's active players and their panels. Only when something changed does it rebuild the
 * on-screen button prompts through ShowButtons. A Start press from a joined player ends the loop
 * and hands control to Adventure.StartGame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenu : MonoBehaviour
{
    private bool PlayersSelecting;
    List<GameObject> ButtonCommands = new List<GameObject>();

    private static MainMenu _instance = null;
    public static MainMenu instance { get { return _instance; } }

    /// <summary>
    /// Starts true so the prompts are built on the first selecting frame; every input that changes
    /// the roster or a ready state sets it again.
    /// </summary>
    bool updateButtons = true;

    void Awake()
    {
        if (_instance == null)
            //If I am the first instance, make me the Singleton
            _instance = this;
        else
        {
            return;
        }
    }

    void Start()
    {
   
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayersSelecting)
        {
            foreach (int id in InputManager.GetButtons(InputManager.inputs.A))
            {
                // A joystick not yet registered joins while fewer than four players are active,
                // and its player number is the new count, so the first to join is 1. A registered
                // joystick pressing A marks itself ready instead, and an unregistered one is
                // ignored once four have joined.
                if (GameData.instance.ActiveList.Count < 4 && !GameData.instance.ValidPlayerId(id))
                {
                    GameData.instance.NewActivePlayer((GameData.instance.ActiveList.Count + 1), id);
                    // Passing false shows the current job without advancing it.
                    SelectJob(id, false); 
                    updateButtons = true;
                }
                else if(GameData.instance.ValidPlayerId(id))
                {
                    SetPlayerText("Ready!", id);
                    GameData.instance.GetPlayer(id).playerReady = true;
                    updateButtons = true;
                }
            }

            foreach (int id in InputManager.GetButtons(InputManager.inputs.B))
            {
                // With nobody joined, B quits. Otherwise a ready player's B withdraws the ready
                // state, and a B from a player who is not ready calls ResetActivePlayers.
                if (GameData.instance.ActiveList.Count == 0)
                {
                    Application.Quit();
                }
                else if (GameData.instance.GetPlayer(id).playerReady)
                {
                    GameData.instance.GetPlayer(id).playerReady = false;
                    SelectJob(id, false);
                    updateButtons = true;
                }
                else
                {
                    GameData.instance.ResetActivePlayers();
                    updateButtons = true;
                }
            }

            foreach (int id in InputManager.GetButtons(InputManager.inputs.Select))
            {
                GameData.instance.GetPlayer(id).playerReady = false;
                // Changing job also clears the ready flag, so the player must confirm again.
                SelectJob(id);
                updateButtons = true;
            }

            foreach (int id in InputManager.GetButtons(InputManager.inputs.Start))
            {
                if (GameData.instance.ValidPlayerId(id))
                {
                    
                    // Clearing the flag stops this loop, so later presses no longer reach the
                    // menu.
                    PlayersSelecting = false;
                    Adventure.instance.StartGame();
                }
            }

            if (updateButtons)
            {
                List<string> cmds = new List<string>();
                List<InputManager.inputs> buts = new List<InputManager.inputs>();
                // Once all players are ready, the prompt offers Start, plus Join while a seat is
                // free. The two lists stay index-aligned, each command paired with its button.
                if (GameData.instance.AllReady())
                {
                    cmds.Add("Start Game!");
                    buts.Add(InputManager.inputs.Start);
                    if (GameData.instance.ActiveList.Count < 4)
                    {
                        cmds.Add("Join");
                        buts.Add(InputManager.inputs.A);
                    }
                }
                else if (GameData.instance.ActiveList.Count > 0)
                {
                    cmds.Add("Ready");
                    buts.Add(InputManager.inputs.A);
                    cmds.Add("Cancel");
                    buts.Add(InputManager.inputs.B);
                    cmds.Add("Change Job");
                    buts.Add(InputManager.inputs.Select);

                }
                else
                {
                    cmds.Add("Join");
                    buts.Add(InputManager.inputs.A);
                    cmds.Add("Quit");
                    buts.Add(InputManager.inputs.B);
                }
                updateButtons = false;
                ShowButtons(cmds, buts);
            }
        }
    }

    private void SelectJob(int joyId, bool inc = true)
    {
        ActivePlayer player = GameData.instance.GetPlayer(joyId);
        if (inc)
            player.Job_Id++;
        // Wraps the job index: with three jobs, advancing from 2 gives 3, which resets to 0.
        if (player.Job_Id >= GameData.instance.totalJobs)
        {
            player.Job_Id = 0;
        }
        SetPlayerText(GameData.instance.getJob(player.Job_Id).Name, joyId);
        player.panel.setPortrait(GameData.instance.getJob(player.Job_Id).Portrait);
    }

    private void SetPlayerText(string text, int joyId)
    {
        GameData.instance.GetPlayer(joyId).panel.setText(text);
    }

    public void Init()
    {
        UIController.instance.ShowUi(UIController.UiState.Main);
        PlayersSelecting = true;
    }

    public void ShowButtons(List<string> commands,List<InputManager.inputs> inputs)
    {
        if (commands.Count != inputs.Count)
        {
            Debug.LogError("Button Icon Amount Mismatch!!!");
            return;
        }

		// The pool of prompt objects only grows; spare ones are hidden below instead of destroyed.
		while (ButtonCommands.Count < commands.Count) {
			//instatiate
			GameObject ins = Instantiate (UIController.instance.ButtonInstructionPrefab) as GameObject;
			ButtonCommands.Add (ins);
			ins.transform.SetParent (UIController.instance.Instruction.transform, false);
		}
		if (ButtonCommands.Count == 0) {
			return;
		}
        for (int i = 0; i < ButtonCommands.Count; i++)
        {
            if (i < commands.Count)
            {
                ButtonCommands[i].SetActive(true);
                ButtonCommands[i].GetComponentInChildren<Image>().sprite = GameData.instance.getButtonIcon(inputs[i]);
                ButtonCommands[i].GetComponentInChildren<Text>().text = commands[i];
                // Killing running tweens first keeps quick successive rebuilds from stacking
                // moves. Each prompt slides to 100 units below the previous one, so the third sits
                // at -200.
                ButtonCommands[i].transform.DOKill();
                ButtonCommands[i].transform.DOLocalMoveY(-100 * i, 0.2f, false).SetEase(Ease.OutBounce);
            }
            else
            {
                ButtonCommands[i].SetActive(false);
            }
        }
    }
}

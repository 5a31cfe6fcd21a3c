/*
 * Switches between the main menu, map and battle UI panels. Awake registers the three assigned
 * panel objects in a list, used to hide them all, and in a dictionary keyed by state. ShowUi hides
 * every panel and then enables the one for the requested state.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIController : MonoBehaviour
{

    public enum UiState
    {
        Main,
        Map,
        Battle
    }

    public GameObject MainMenu;
    public GameObject Map;
    public GameObject Battle;

    public GameObject Instruction;
    public GameObject ButtonInstructionPrefab;

    UiState currentState;

    List<GameObject> UiPanels;
    Dictionary<UiState, GameObject> IndexedUIPanels;

    private static UIController _instance = null;
    public static UIController instance { get { return _instance; } }

    void Awake()
    {
        if (_instance == null)
            _instance = this;
        else
        {
            Debug.LogError("NO NO NO! This is a singleton. No mke more!");
            return;
        }


        IndexedUIPanels = new Dictionary<UiState, GameObject>();
        UiPanels = new List<GameObject>();
        RegisterUIPanel(this.MainMenu, UiState.Main);
        RegisterUIPanel(this.Map, UiState.Map);
        RegisterUIPanel(this.Battle, UiState.Battle);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowUi(UiState state)
    {
        HideAllUi();
        switch (state)
        {
            case UiState.Main:
                // The main state shows the battle panel together with the menu, unlike the other
                // states, which each show one panel.
                IndexedUIPanels[UiState.Main].SetActive(true);
                IndexedUIPanels[UiState.Battle].SetActive(true);
                break;
            default:
                IndexedUIPanels[state].SetActive(true);
                break;
        }
    }

    private void HideAllUi()
    {
        foreach (GameObject g in UiPanels)
        {
            g.SetActive(false);
        }
    }

    private void RegisterUIPanel(GameObject panel, UiState state)
    {
        UiPanels.Add(panel);
        // Assigning by index means a second registration for the same state replaces the earlier
        // entry, while the list keeps both.
        IndexedUIPanels[state] = panel;
    }

   
}

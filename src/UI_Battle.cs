/*
 * Creates player panels under the portraits container and spreads them evenly across the screen
 * width each time one is added; ClearPlayerPanels destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class UI_Battle : MonoBehaviour
{
    public GameObject Prefab_PlayerPanel;
    public GameObject PlayerPortraitsPanel;
    public CanvasScaler scaler;

    List<GameObject> ActivePanels = new List<GameObject>();

    private static UI_Battle _instance = null;
    public static UI_Battle instance { get { return _instance; } }

    void Awake()
    {
        if (_instance == null)
            _instance = this;
        else
        {
            Debug.LogError("NO NO NO! This is a singleton. No mke more!");
            return;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public PlayerPanel NewPlayerPanel()
    {
        var panel = Instantiate(Prefab_PlayerPanel) as GameObject;
        // Passing false keeps the prefab's local layout instead of its world position.
        panel.transform.SetParent(PlayerPortraitsPanel.transform, false);
        ActivePanels.Add(panel);
        AlignPanels();
        return panel.GetComponent<PlayerPanel>();
    }

    private void AlignPanels()
    {
        int padding = 10;
        Vector2 size = ActivePanels[0].GetComponent<RectTransform>().sizeDelta;

        // Integer division gives equal columns, with each panel centred in its own. With a
        // 1920-pixel screen and four panels, columns are 480 wide, the anchor is -720, and the
        // panels go to -720, -240, 240 and 720.
        int chunkSize = Screen.width / (ActivePanels.Count);
        int anchor = (-Screen.width / 2) + (chunkSize / 2);

        for (int i = 0; i < ActivePanels.Count; i++)
        {
            ActivePanels[i].transform.DOKill();
            ActivePanels[i].transform.DOLocalMoveX((anchor + chunkSize * i), 0.2f);
        }
    }

    public void ClearPlayerPanels()
    {
        foreach (GameObject g in ActivePanels)
        {
            Destroy(g);
        }
        ActivePanels.Clear();
    }
}

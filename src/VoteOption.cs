using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a vote button with its text and background.
/// </summary>
public class VoteOption : MonoBehaviour {

    public InputManager.inputs button;
    public Text Description;
    public Image PanelBG;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

}

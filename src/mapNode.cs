/*
 * Holds one map node's links to the next nodes and its event, and labels itself with the event's
 * display name, falling back to the arena name.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class mapNode : MonoBehaviour
{

    public mapNode[] nextNodes;
    public Image button;
    public Image mapIcon;
    public EventVoteData myEvent;

    void Start()
    {
        GetComponentInChildren<Text>().text = string.IsNullOrEmpty(myEvent.displayName) ? myEvent.arena.ToString() : myEvent.displayName;
    }

    // Update is called once per frame
    void Update()
    {

    }
}

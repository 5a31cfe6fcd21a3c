/*
 * Inspector-editable data for one map event: its story, vote choices, arena, enemy prefab and
 * enemy count.
 */
using UnityEngine;

[System.Serializable]
public class EventVoteData {

    public string Story;
    public string[] Choices;
    
    public string displayName;
    public ArenaController.ArenaType arena;
    public GameObject EnemyPrefab;
    public int numEnemies;
    
    public int CorrectIndex = -1;
}

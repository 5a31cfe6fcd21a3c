/*
 * Builds and tears down a battle arena. Awake indexes the serialized ArenaData entries by their
 * ArenaType. CreateArena fetches the arena for a type, adds a bounds object, then moves each
 * active player's avatar onto a spawn point tagged player_spawn and shows it. FinishArena destroys
 * both objects and hides the avatars again, so the avatars outlive the arena and can be placed in
 * the next one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaController : MonoBehaviour {

	public enum ArenaType{
        DarkForest,
        Forest,
        RainbowMeadow,
        MountainPass,
        Cave,
        Cemetery,
        Castle,
    }
    
    [SerializeField]
    private GameObject ArenaBounds;
    
    [SerializeField]
    private ArenaData[] Arenas;

    private GameObject _Arena;
    private GameObject _Bounds;

    private List<GameObject> _PlayerSpawnPoints = new List<GameObject>();

    private Dictionary<ArenaType, ArenaData> _ArenaRefs = new Dictionary<ArenaType, ArenaData>();

    private static ArenaController _instance = null;
    public static ArenaController instance { get { return _instance; } }

	void Awake(){
		if(_instance == null)
			_instance = this;
		else {
			return;
		}

        _ArenaRefs.Clear();
        for (int i = 0; i < Arenas.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so every entry in Arenas needs a distinct
            // Type.
            _ArenaRefs.Add(Arenas[i].Type, Arenas[i]);
        }
	}

    public void CreateArena(ArenaType type)
    {
        // Throws KeyNotFoundException if no ArenaData was registered for this type.
        _Arena = _ArenaRefs[type].GetArenaInstance();
        _Arena.name = string.Format("lvl_{0}", type.ToString());

        _Bounds = Instantiate(ArenaBounds) as GameObject;
        _Bounds.name = "Bounds";

        _PlayerSpawnPoints.Clear();
        _PlayerSpawnPoints = new List<GameObject>(GameObject.FindGameObjectsWithTag("player_spawn"));

        foreach(ActivePlayer player in GameData.instance.ActiveList)
        {
            // The player's position in the active list picks the spawn point, so there must be at
            // least as many tagged spawn points as active players.
            player.playerAvatar.transform.position = _PlayerSpawnPoints[GameData.instance.ActiveList.IndexOf(player)].transform.position;
            player.playerAvatar.SetActive(true);
        }
    }

    public void FinishArena()
    {
        Destroy(_Arena);
        Destroy(_Bounds);
        foreach(ActivePlayer player in GameData.instance.ActiveList)
        {
            player.playerAvatar.SetActive(false);
        }
    }
}

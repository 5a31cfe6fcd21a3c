using UnityEngine;
using System;

//Intended to describe Information about a specific Arena.
[Serializable]
public class ArenaData
{

    [SerializeField]
    private GameObject _ArenaPrefab;

    [SerializeField]
    private ArenaController.ArenaType _Type;

    //Return an Instance of this Arena Spawn
    public GameObject GetArenaInstance()
    {
        //instance prefab
        return UnityEngine.Object.Instantiate(_ArenaPrefab) as GameObject;

    }

    public ArenaController.ArenaType Type
    {
        get { return _Type; }
    }


}

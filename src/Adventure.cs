using UnityEngine;

public class Adventure : MonoBehaviour {

    private static Adventure _instance = null;
    public static Adventure instance { get { return _instance; } }

	void Awake(){
		if(_instance == null)
			//If I am the first instance, make me the Singleton
			_instance = this;
		else{
			//If a Singleton already exists and you find
			//another reference in scene, destroy it!
			Debug.Log ("Singleton cleanup");
			Destroy (this.gameObject);
		}
		// Runs for the duplicate too, but that object is already queued for destruction, so only
		// the first instance survives scene loads.
		DontDestroyOnLoad (this.gameObject);
	}

    // Use this for initialization
    void Start()
    {
        // MainMenu sets its instance in Awake, which runs before any Start, so the menu exists
        // here.
        MainMenu.instance.Init();
    }

	// Update is called once per frame
	void Update () {

        if (Input.GetButtonDown("Cancel"))
        {
            Application.Quit();
        }
	}

    void OnLevelWasLoaded(int level){
        Debug.Log("OnLevelWasLoaded:" + level);
    }

    public void StartGame()
    {
        foreach (ActivePlayer player in GameData.instance.ActiveList)
        {
            player.panel.setText(GameData.instance.getJob(player.Job_Id).Name);
            // Avatars are spawned inactive and only placed and shown once an arena supplies spawn
            // points.
            player.playerAvatar = Instantiate(GameData.instance.getJob(player.Job_Id).PlayerPrefab) as GameObject; 
			// The joystick id ties the avatar to its gamepad and to its ActivePlayer entry through
			// GetPlayer.
			player.playerAvatar.GetComponent<Player> ().Joystick = player.Joy_Id;
			player.playerAvatar.SetActive (false);
        }
        UIController.instance.ShowUi(UIController.UiState.Battle);
        ArenaController.instance.CreateArena(ArenaController.ArenaType.Castle);
    }

}

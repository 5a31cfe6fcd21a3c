// The scene of the game, built in code: the objects, components and inspector values that a Unity
// scene holds. Art is blank: sprites have names only.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every object in code and returns the active scene root; the helpers below place each
/// child at a local offset and fill private fields by name.
/// </summary>
public static class Scene
{
    // Prefabs stay under an inactive root; the scene is built under another and then switched on,
    // so every Awake runs after the inspector values are set.
    public static GameObject Build()
    {
        GameObject prefabs = new GameObject("Prefabs");
        // Prefabs is never switched on, so the behaviours under it never run; only copies made by
        // Instantiate, which become new active roots, wake up.
        prefabs.SetActive(false);
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);

        GameData gameData = Make("GameData", scene).AddComponent<GameData>();
        Set(gameData, "Jobs", new[] { NewJob("Knight", prefabs), NewJob("Ranger", prefabs) });
        Set(gameData, "ButtonIcons", new[] { new Sprite("button_A"), new Sprite("button_B"), new Sprite("button_X"),
            new Sprite("button_Y"), new Sprite("button_Select"), new Sprite("button_Start") });
        Make("Adventure", scene).AddComponent<Adventure>();
        Make("MainMenu", scene).AddComponent<MainMenu>();

        GameObject castle = Make("Castle", prefabs);
        for (int i = 0; i < 4; i++)
            Make("spawn" + (i + 1), castle, 3 * i - 4.5f).tag = "player_spawn";
        ArenaData castleData = new ArenaData();
        Set(castleData, "_ArenaPrefab", castle);
        Set(castleData, "_Type", ArenaController.ArenaType.Castle);
        ArenaController arenas = Make("ArenaController", scene).AddComponent<ArenaController>();
        Set(arenas, "ArenaBounds", Make("ArenaBounds", prefabs));
        // Only the Castle arena type gets ArenaData here, while the map nodes also name Forest,
        // DarkForest and Cave.
        Set(arenas, "Arenas", new[] { castleData });

        GameObject canvas = Make("Canvas", scene);
        UIController ui = canvas.AddComponent<UIController>();
        ui.MainMenu = Make("MainPanel", canvas);
        ui.Map = Make("MapPanel", canvas);
        ui.Battle = Make("BattlePanel", canvas);
        ui.Instruction = Make("Instruction", ui.MainMenu, 0, -200);
        ui.ButtonInstructionPrefab = Make("ButtonHint", prefabs);
        Make<Image>("icon", ui.ButtonInstructionPrefab);
        Make<Text>("label", ui.ButtonInstructionPrefab, 60);

        UI_Battle battle = canvas.AddComponent<UI_Battle>();
        battle.scaler = canvas.AddComponent<CanvasScaler>();
        battle.PlayerPortraitsPanel = Make("PlayerPanels", ui.Battle, 0, 400);
        battle.Prefab_PlayerPanel = NewPlayerPanel(prefabs);

        UI_Map map = canvas.AddComponent<UI_Map>();
        map.EV_Map = Make("EV_Map", ui.Map);
        map.MapText = Make<Text>("MapText", ui.Map, 0, 450);
        map.PlayerIconPrefab = Make("PlayerIcon", prefabs);
        Make<Image>("image", map.PlayerIconPrefab);
        GameObject slime = Make("Slime", prefabs);
        // The slime prefab carries an Enemy with fresh EnemyData and a Collider, so the host's
        // overlap test can report it.
        slime.AddComponent<Enemy>().Data = new EnemyData();
        slime.AddComponent<Collider>();
        mapNode camp = NewNode(map.EV_Map, "Camp", ArenaController.ArenaType.Forest, -600, 0);
        // A null display name makes the object name come from the arena type, giving
        // node_DarkForest here and node_Castle for the keep.
        mapNode woods = NewNode(map.EV_Map, null, ArenaController.ArenaType.DarkForest, -200, 150);
        mapNode mine = NewNode(map.EV_Map, "Old Mine", ArenaController.ArenaType.Cave, -200, -150);
        mapNode keep = NewNode(map.EV_Map, null, ArenaController.ArenaType.Castle, 200, 150);
        mine.myEvent.EnemyPrefab = slime;
        mine.myEvent.numEnemies = 1;
        camp.nextNodes = new[] { woods, mine };
        woods.nextNodes = new[] { keep };
        // Mine and keep share one empty array, so each ends a route with no next node rather than
        // a null list. The routes are camp to woods to keep, and camp to mine.
        mine.nextNodes = keep.nextNodes = new mapNode[0];
        map.MapStartNode = camp.gameObject;

        // Activating the root runs Awake on the behaviours under it only now, after every field
        // above is set.
        scene.SetActive(true);
        return scene;
    }

    static Job NewJob(string name, GameObject prefabs)
    {
        // The avatar holds the Player, a Rigidbody and a Collider, plus a child named sprite with
        // an Animator. Sprite names come from the job, such as Knight_portrait and
        // Knight_map_idle.
        GameObject avatar = Make(name, prefabs);
        Player player = avatar.AddComponent<Player>();
        player.Stats = new CharacterStats();
        player.sprite = Make("sprite", avatar);
        player.sprite.AddComponent<Animator>();
        avatar.AddComponent<Rigidbody>();
        avatar.AddComponent<Collider>();
        return new Job
        {
            Name = name, Portrait = new Sprite(name + "_portrait"), PlayerPrefab = avatar,
            Map_Idle = new Sprite(name + "_map_idle"), Map_Victory = new Sprite(name + "_map_victory")
        };
    }

    static GameObject NewPlayerPanel(GameObject prefabs)
    {
        GameObject panel = Make("PlayerPanel", prefabs);
        PlayerPanel playerPanel = panel.AddComponent<PlayerPanel>();
        panel.AddComponent<Image>();
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(400, 200);
        Set(playerPanel, "Panel_Name", Make<Text>("name", panel, 0, 70).gameObject);
        Set(playerPanel, "Panel_PortraitImage", Make<Image>("portrait", panel, -120).gameObject);
        foreach (string bar in new[] { "Health", "Stamina" })
        {
            // Health's frame goes at (60, 0) and Stamina's at (60, -50). The field names are built
            // as Panel_Health, Panel_HealthFillBG and Panel_HealthFill (likewise for Stamina), so
            // they must match PlayerPanel's private fields.
            GameObject frame = Make(bar.ToLower(), panel, 60, bar == "Health" ? 0 : -50);
            Set(playerPanel, "Panel_" + bar, frame);
            Set(playerPanel, "Panel_" + bar + "FillBG", Make<Image>("fillBG", frame).gameObject);
            Set(playerPanel, "Panel_" + bar + "Fill", Make<Image>("fill", frame).gameObject);
        }
        return panel;
    }

    static mapNode NewNode(GameObject map, string displayName, ArenaController.ArenaType arena, float x, float y)
    {
        GameObject g = Make("node_" + (displayName ?? arena.ToString()), map, x, y);
        mapNode node = g.AddComponent<mapNode>();
        // The button image sits 60 units above the node and the label 60 below; the label is kept
        // in no field.
        node.button = Make<Image>("button", g, 0, 60);
        Make<Text>("label", g, 0, -60);
        node.myEvent = new EventVoteData { displayName = displayName, arena = arena };
        return node;
    }

    static GameObject Make(string name, GameObject parent, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T Make<T>(string name, GameObject parent, float x = 0, float y = 0) where T : Component, new()
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    // Sets a private [SerializeField] field by name, as Unity's serializer does.
    static void Set(object target, string field, object value)
    {
        // Only non-public instance fields declared on the runtime type are found. A public or
        // inherited field name gives null and the call throws, as does a value of the wrong type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}

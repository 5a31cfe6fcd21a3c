/*
 * Checks the title menu from a freshly built scene: joining pads, changing jobs, readying,
 * cancelling, quitting and starting the game into the castle arena. Panel and Name read a joined
 * player's panel, whose first child holds the job name or "Ready!" and whose second holds the
 * portrait. Hints lists the shown button hints as text, icon and y, so a changed menu state shows
 * as a changed list.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    static PlayerPanel Panel(int index)
    {
        return GameData.instance.ActiveList[index].panel;
    }

    static string Name(int index)
    {
        return Panel(index).transform.children[0].GetComponent<Text>().text;
    }

    [Fact]
    public void StartOpensTheTitleMenuWithJoinAndQuit()
    {
        Assert.True(UIController.instance.MainMenu.activeSelf);
        Assert.True(UIController.instance.Battle.activeSelf);
        Assert.False(UIController.instance.Map.activeSelf);
        Assert.Equal(new[] { "Join button_A 0", "Quit button_B -100" }, Hints());
    }

    [Fact]
    public void JoiningGivesEachPadAColouredPanelWithTheFirstJob()
    {
        Tap("Joy3_A");
        Tap("Joy1_A");
        // Joy ids keep the order of joining, not the order of the pad numbers.
        Assert.Equal(new[] { 3, 1 }, GameData.instance.ActiveList.Select(p => p.Joy_Id));
        // The first joined panel is red and the second blue, by join order.
        Assert.Equal(Color.red, Panel(0).GetComponent<Image>().color);
        Assert.Equal(Color.blue, Panel(1).GetComponent<Image>().color);
        Assert.Equal("Knight", Name(1));
        Assert.Equal("Knight_portrait", Panel(1).transform.children[1].GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "Ready button_A 0", "Cancel button_B -100", "Change Job button_Select -200" }, Hints());
        // With two players the panels sit at x = -480 and 480.
        Assert.Equal(new double[] { -480, 480 }, GameData.instance.ActiveList.Select(p => System.Math.Round(p.panel.transform.localPosition.x)));
    }

    [Fact]
    public void SelectMovesToTheNextJobWrappingAndUnreadies()
    {
        Tap("Joy1_A");
        Tap("Joy1_A");
        // Select on a readied player moves Knight to Ranger and drops the ready flag, and a second
        // Select wraps back to Knight.
        Tap("Joy1_Select");
        Assert.Equal("Ranger", Name(0));
        Assert.Equal("Ranger_portrait", Panel(0).transform.children[1].GetComponent<Image>().sprite.name);
        Assert.False(GameData.instance.ActiveList[0].playerReady);
        Tap("Joy1_Select");
        Assert.Equal("Knight", Name(0));
    }

    [Fact]
    public void ReadyShowsReadyAndBGoesBackToTheJobName()
    {
        Tap("Joy1_A");
        Tap("Joy2_A");
        Tap("Joy1_A");
        Assert.Equal("Ready!", Name(0));
        Assert.Equal("Ready button_A 0", Hints()[0]);
        Tap("Joy2_A");
        // Once both players are ready, the hints switch to Start Game and Join.
        Assert.Equal(new[] { "Start Game! button_Start 0", "Join button_A -100" }, Hints());
        Tap("Joy1_B");
        // B from a ready pad only unreadies it and shows the job name again.
        Assert.Equal("Knight", Name(0));
        Assert.Equal("Ready button_A 0", Hints()[0]);
    }

    [Fact]
    public void BFromAJoinedPadThatIsNotReadyClearsEveryone()
    {
        Tap("Joy1_A");
        Tap("Joy2_A");
        Tap("Joy1_A");
        // Pad 2 joined but is not ready, so its B removes every player and empties the portraits
        // panel without quitting.
        Tap("Joy2_B");
        Assert.Empty(GameData.instance.ActiveList);
        Assert.Empty(UI_Battle.instance.PlayerPortraitsPanel.transform.children);
        Assert.Equal(new[] { "Join button_A 0", "Quit button_B -100" }, Hints());
        Assert.False(Host.Quitting);
    }

    [Fact]
    public void BWithNobodyJoinedQuits()
    {
        // With nobody joined, B sets the quit flag.
        Tap("Joy2_B");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void CancelQuitsAtAnyTime()
    {
        StartGame(1);
        // Cancel quits even after the game has started.
        Tap("Cancel");
        Assert.True(Host.Quitting);
    }

    [Fact]
    public void StartPlacesEachJobsAvatarOnASpawnPointOfTheCastle()
    {
        Tap("Joy1_A");
        Tap("Joy2_A");
        Tap("Joy2_Select");
        Tap("Joy1_A");
        Tap("Joy2_Start");
        Assert.Equal(new[] { "Knight", "Ranger" }, new[] { Name(0), Name(1) });
        Assert.False(UIController.instance.MainMenu.activeSelf);
        Assert.True(UIController.instance.Battle.activeSelf);
        Assert.Equal(new[] { "Knight(Clone)", "Ranger(Clone)" }, GameData.instance.ActiveList.Select(p => p.playerAvatar.name));
        // Each avatar's joystick is its pad number, and the avatars stand at x = -4.5 and -1.5,
        // two of the castle's four spawn points.
        Assert.Equal(new[] { 1, 2 }, GameData.instance.ActiveList.Select(p => p.playerAvatar.GetComponent<Player>().Joystick));
        Assert.All(GameData.instance.ActiveList, p => Assert.True(p.playerAvatar.activeInHierarchy));
        Assert.Equal(new[] { -4.5f, -1.5f }, GameData.instance.ActiveList.Select(p => p.playerAvatar.transform.position.x));
        Assert.Equal(new[] { "lvl_Castle", "Bounds" }, Host.roots.Select(g => g.name).Where(n => n == "lvl_Castle" || n == "Bounds"));
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("player_spawn").Length);
    }

    [Fact]
    public void MenuRules()
    {
        Assert.False(GameData.instance.AllReady());
        // Start from a pad that has not joined does nothing while nobody is ready.
        Tap("Joy5_Start");
        Assert.True(UIController.instance.MainMenu.activeSelf);
        Assert.DoesNotContain(Host.roots, g => g.name == "lvl_Castle");

        for (int pad = 1; pad <= 5; pad++)
            Tap("Joy" + pad + "_A");
        // Five pads tap A but only four join, and pad 5 is not a valid player id.
        Assert.Equal(4, GameData.instance.ActiveList.Count);
        Assert.False(GameData.instance.ValidPlayerId(5));
        Assert.Equal(4, UI_Battle.instance.PlayerPortraitsPanel.transform.children.Count);

        // Once all four are ready, only the Start Game hint remains.
        for (int pad = 1; pad <= 4; pad++)
            Tap("Joy" + pad + "_A");
        Assert.Equal(new[] { "Start Game! button_Start 0" }, Hints());

        // One text with no icons logs a mismatch and leaves the shown hints as they were.
        MainMenu.instance.ShowButtons(new System.Collections.Generic.List<string> { "Quit" },
            new System.Collections.Generic.List<InputManager.inputs>());
        Assert.Contains("Button Icon Amount Mismatch!!!", log.ToString());
        Assert.Equal(new[] { "Start Game! button_Start 0" }, Hints());
    }

    [Fact]
    public void PollButtonsLogsPressesAndStickReadingsOfPadsOneToFive()
    {
        Host.Press("Joy5_Y");
        Host.Press("Joy6_A");
        Host.SetAxis("Joy2_LA_Y", 0.5f);
        // One poll logs pad 5's Y press and pad 2's stick reading, while pad 6, outside pads 1 to
        // 5, logs nothing.
        InputManager.PollButtons();
        string[] lines = log.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(new[] { "Player 5 Y Button", "PLayer 2 x:0 y:0.5" }, lines);
    }
}

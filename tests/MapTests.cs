/*
 * Starts a two-player game, opens the map, lets 30 frames pass, then votes with the pads and reads
 * where the player icons move. Icons gives each icon's rounded local position, so reaching a node
 * shows as new coordinates shared by both icons, 53 apart on x.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : SceneTest
{
    readonly mapNode camp;

    public MapTests()
    {
        StartGame(2);
        UIController.instance.ShowUi(UIController.UiState.Map);
        UI_Map.instance.InitMap();
        Host.Frames(30);
        camp = UI_Map.instance.MapStartNode.GetComponent<mapNode>();
    }

    // The rounded local positions of the player icons, as "x y".
    static string[] Icons()
    {
        return UI_Map.instance.EV_Map.transform.children.Where(c => c.gameObject.name.StartsWith("PlayerIcon"))
            .Select(c => System.Math.Round(c.localPosition.x) + " " + System.Math.Round(c.localPosition.y)).ToArray();
    }

    [Fact]
    public void TheVotedNodeIsReachedAndTheNextVoteIsOfferedFromIt()
    {
        mapNode woods = camp.nextNodes[0];
        Assert.Equal(new[] { "Camp", "DarkForest", "Old Mine", "Castle" },
            new[] { camp, woods, camp.nextNodes[1], woods.nextNodes[0] }.Select(n => n.GetComponentInChildren<Text>().text));
        Assert.Equal(new[] { "button_A", "button_B" }, camp.nextNodes.Select(n => n.button.sprite.name));
        // Both icons start on the camp node.
        Assert.Equal(new[] { "-550 0", "-497 0" }, Icons());

        Tap("Joy1_A");
        Tap("Joy2_A");
        Host.Frames(120);
        // Two A votes log one vote result, move the icons to the forest and offer the castle on
        // button A.
        Assert.Single(log.ToString().Split('\n'), line => line.Contains("EVENT VOTE"));
        Assert.Equal("button_A", woods.nextNodes[0].button.sprite.name);
        Assert.Equal(new[] { "-150 150", "-97 150" }, Icons());

        Tap("Joy1_A");
        Tap("Joy2_A");
        Host.Frames(120);
        Assert.Equal(new[] { "250 150", "303 150" }, Icons());
    }

    [Fact]
    public void EachPadVotesOnceForAnOfferedNodeAndTheMostVotedWins()
    {
        // Pad 1's first vote, B, is the one that counts, so its later A taps and pad 2's unoffered
        // X leave the icons at the camp until pad 2 also votes B.
        Tap("Joy1_B");
        for (int i = 0; i < 3; i++)
            Tap("Joy1_A");
        Tap("Joy2_X");
        Host.Frames(120);
        Assert.Equal(new[] { "-550 0", "-497 0" }, Icons());
        Tap("Joy2_B");
        Host.Frames(120);
        Assert.Equal(new[] { "-150 -150", "-97 -150" }, Icons());
    }
}

using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : SceneTest
{
    [Fact]
    public void TheVotedNodeIsReachedAndTheNextVoteIsOfferedFromIt()
    {
        StartGame(2);
        UIController.instance.ShowUi(UIController.UiState.Map);
        UI_Map.instance.InitMap();
        Host.Frames();
        mapNode camp = UI_Map.instance.MapStartNode.GetComponent<mapNode>();
        Assert.Equal(new[] { "button_A", "button_B" }, camp.nextNodes.Select(n => n.button.sprite.name));
        mapNode woods = camp.nextNodes[0];
        Assert.Equal(new[] { "Camp", "DarkForest", "Old Mine", "Castle" }, new[] { camp, woods, camp.nextNodes[1], woods.nextNodes[0] }
            .Select(n => n.GetComponentInChildren<UnityEngine.UI.Text>().text));

        Tap("Joy1_A");
        Tap("Joy2_A");
        Host.Frames(120);
        Assert.Equal("button_A", woods.nextNodes[0].button.sprite.name);
        Assert.Equal(new float[] { -150, -97 }, Icons().Select(x => (float)System.Math.Round(x)));

        Tap("Joy1_A");
        Tap("Joy2_A");
        Host.Frames(120);
        Assert.Equal(new float[] { 250, 303 }, Icons().Select(x => (float)System.Math.Round(x)));
    }

    static float[] Icons()
    {
        return UI_Map.instance.EV_Map.transform.children.Where(c => c.gameObject.name.StartsWith("PlayerIcon"))
            .Select(c => c.localPosition.x).ToArray();
    }
}

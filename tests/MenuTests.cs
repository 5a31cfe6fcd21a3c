using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void StartOpensTheTitleMenuWithJoinAndQuit()
    {
        Assert.True(UIController.instance.MainMenu.activeSelf);
        Assert.True(UIController.instance.Battle.activeSelf);
        Assert.False(UIController.instance.Map.activeSelf);
        Assert.Equal(new[] { "Join button_A 0", "Quit button_B -100" }, Hints());
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is shared static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the scene of the start afresh for each test and drives it through the input feed.
public abstract class SceneTest
{
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Host.Reset();
        Console.SetOut(log);
        Scene.Build();
        Host.Frames();
    }

    // Presses a button for one frame, then releases it for one frame.
    protected static void Tap(string button)
    {
        Host.Press(button);
        Host.Frames();
        Host.Release(button);
        Host.Frames();
    }

    // Joins pads 1 to count and starts the game from pad 1.
    protected static void StartGame(int count)
    {
        for (int pad = 1; pad <= count; pad++)
            Tap("Joy" + pad + "_A");
        Tap("Joy1_Start");
    }

    protected static Player Avatar(int index)
    {
        return GameData.instance.ActiveList[index].playerAvatar.GetComponent<Player>();
    }

    // The shown hints as "text icon y", once their tweens are over.
    protected static string[] Hints()
    {
        Host.Frames(15);
        return UIController.instance.Instruction.transform.children.Where(c => c.gameObject.activeSelf)
            .Select(c => c.GetComponentInChildren<Text>().text + " " + c.GetComponentInChildren<Image>().sprite.name + " " + Math.Round(c.localPosition.y))
            .ToArray();
    }
}

// The start: the host's part. It builds the scene, then runs one frame for each line of standard
// input (a number alone runs that many), printing the screen on "show".
using System;
using System.Globalization;
using UnityEngine;

Scene.Build();
string line;
while (!Host.Quitting && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 1 && int.TryParse(words[0], out int frames))
    {
        Host.Frames(frames);
        continue;
    }
    foreach (string word in words)
    {
        string[] axis = word.Split('=');
        if (axis.Length == 2)
            Host.SetAxis(axis[0], float.Parse(axis[1], CultureInfo.InvariantCulture));
        else if (word.StartsWith('-'))
            Host.Release(word.Substring(1));
        else if (word != "show")
            Host.Press(word);
    }
    Host.Frames();
    if (Array.IndexOf(words, "show") >= 0)
        Console.Write(Host.Print());
}

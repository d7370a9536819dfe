using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A scene: a cutscene, a menu background or a transition. The scenes are art that is not here:
/// each is a blank placeholder that plays for a moment and says so in one line of output.
/// </summary>
public class CutsceneInfo
{
    private const float PlaceholderLength = 0.5f;

    public CutsceneInfo(string name)
    {
        Name = name;
    }

    public string Name { get; private set; }

    public IEnumerator Play()
    {
        Console.WriteLine("scene " + Name);
        yield return new WaitForSeconds(PlaceholderLength);
    }
}

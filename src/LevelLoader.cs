/*
 * Keeps one loader alive across level loads. Load either switches level at once, or first runs the
 * Transition cutscene as a coroutine and switches from its completion handler, which
 * PlayTransition calls with a null-valued argument.
 */
using System;
using System.Collections;
using Drasanex.Battleship.Common;
using UnityEngine;

/// <summary>
/// Loads the game's levels, after a short transition scene when asked.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    private readonly CutsceneInfo transition = new CutsceneInfo("Transition");

    public static LevelLoader Instance { get; private set; }

    void Awake()
    {
        // The last instance to wake replaces Instance.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Load(GameLevels level, bool needToPlayTransition = true)
    {
        if (needToPlayTransition)
        {
            PlayTransition((sender, e) => Application.LoadLevel((int)level));
        }
        else
        {
            Application.LoadLevel((int)level);
        }
    }

    public void PlayTransition(EventHandler<EventArgs<object>> onEnd)
    {
        StartCoroutine(Transition(onEnd));
    }

    private IEnumerator Transition(EventHandler<EventArgs<object>> onEnd)
    {
        yield return StartCoroutine(transition.Play());
        onEnd(this, new EventArgs<object>(null));
    }
}

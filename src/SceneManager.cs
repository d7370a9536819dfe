using System;
using System.Collections;
using System.Collections.Generic;
using Drasanex.Battleship.Common;
using UnityEngine;

/// <summary>
/// Plays the scenes behind and between the menus: backgrounds and cutscenes, in the current
/// weather. One scene list plays at a time; a new one, or a level load, stops it.
/// </summary>
public class SceneManager : MonoBehaviour
{
    public ListOfPrefabs ListOfPrefabs = new ListOfPrefabs();

    public static SceneManager Instance { get; private set; }

    public Weather.WeatherTypes CurrentWeather { get; private set; }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level)
    {
        StopAllCoroutines();
    }

    public void SetRandomWeather()
    {
        CurrentWeather = (Weather.WeatherTypes)UnityEngine.Random.Range((int)Weather.WeatherTypes.Sunny,
            (int)Weather.WeatherTypes.Storm + 1);
    }

    public void Play(List<CutsceneInfo> scenes, bool loop)
    {
        Play(scenes, loop, null, null, false);
    }

    /// <summary>
    /// Plays the scenes in turn, again and again when looped; then onEnd gets userData back. With
    /// playTransition the level transition plays first.
    /// </summary>
    public void Play(List<CutsceneInfo> scenes, bool loop, EventHandler<EventArgs<object>> onEnd, object userData,
        bool playTransition)
    {
        StopAllCoroutines();
        StartCoroutine(PlayScenes(scenes, loop, onEnd, userData, playTransition));
    }

    public void PlayBackground(CutsceneInfo scene, bool playTransition, WrapMode wrapMode)
    {
        Play(new List<CutsceneInfo> { scene }, wrapMode == WrapMode.Loop, null, null, playTransition);
    }

    private IEnumerator PlayScenes(List<CutsceneInfo> scenes, bool loop, EventHandler<EventArgs<object>> onEnd,
        object userData, bool playTransition)
    {
        if (playTransition)
        {
            var transitionDone = false;
            LevelLoader.Instance.PlayTransition((sender, e) => transitionDone = true);
            while (!transitionDone)
            {
                yield return null;
            }
        }

        do
        {
            foreach (var scene in scenes)
            {
                yield return StartCoroutine(scene.Play());
            }
        }
        while (loop);

        if (onEnd != null)
        {
            onEnd(this, new EventArgs<object>(userData));
        }
    }
}

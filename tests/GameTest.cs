using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts share static state (PlayerPrefs, EventManager, UIManager, SaveBallAudio): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh level scene (the example's), cleared prefs and screens, and hears the
/// events that the game's screens would get.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static readonly string[] Screens = { "GameBegin", "GamePer", "ShowFail", "ShowReLive", "showFightAnimation" };
    private readonly Dictionary<string, Action<object>> listeners = new Dictionary<string, Action<object>>();
    protected readonly Dictionary<string, List<object>> heard = new Dictionary<string, List<object>>();
    protected GameObject player, ball;

    protected GameTest()
    {
        Engine.Quit();
        PlayerPrefs.DeleteAll();
        UIManager.beginGame = false;
        UIManager.adArr.Clear();
        AndroidManager.iconCount = 0;
        SaveBallAudio.CurStartTime = default;
        // As at launch, so the fresh scene's sound object is kept again.
        typeof(SaveBallAudio).GetField("isAudio", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        foreach (string name in Screens)
        {
            List<object> list = heard[name] = new List<object>();
            EventManager.GetInstance.AddEventListener(name, listeners[name] = list.Add);
        }
    }

    public void Dispose()
    {
        foreach (var listener in listeners)
        {
            EventManager.GetInstance.RemoveEventListener(listener.Key, listener.Value);
        }
    }

    /// <summary>Loads the saved level and runs its first frame.</summary>
    protected void Load()
    {
        player = LevelScene.Load(PlayerPrefs.GetInt("Level", 1));
        ball = player.transform.Find("Sphere").gameObject;
        LevelScene.Run(1 / 60f);
    }

    /// <summary>Loads the level, starts the run with a tap at the centre and holds the finger there.</summary>
    protected void Begin()
    {
        Load();
        Input.Press(LevelScene.CentreX, LevelScene.CentreY);
        LevelScene.Run(0.25f);
    }

    /// <summary>Puts an object with a box at the ball, which the ball touches in the next frame.</summary>
    protected void Touch(string name, string tag = "Untagged")
    {
        LevelScene.Place(null, name, ball.transform.position.x, 0, ball.transform.position.z, 1, 1, 1).tag = tag;
        LevelScene.Run(1 / 60f);
    }

    /// <summary>Runs frames until the screens have heard that much progress.</summary>
    protected void RunTo(int percent)
    {
        while (heard["GamePer"].Count == 0 || (int)heard["GamePer"][^1] < percent)
        {
            LevelScene.Run(1 / 60f);
        }
    }

    protected int Progress => (int)((ball.transform.position.z - LevelScene.StartZ) / (LevelScene.FinishZ - LevelScene.StartZ) * 100);
    protected static int Plays(string sound) => GameObject.Find("Audio/" + sound).GetComponent<AudioSource>().playCount;
}

using System;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game's scripts: plays the saved level to the finish, then the next one
/// into the wall of the wrong colour, and prints the game's log and the events its screens would get.
/// </summary>
public static class Program
{
    public static void Main()
    {
        foreach (string name in new[] { "GameBegin", "ShowFail", "ShowReLive", "showFightAnimation" })
        {
            EventManager.GetInstance.AddEventListener(name, data => Console.WriteLine("[event] " + name + " " + data));
        }
        int tenths = -1;
        EventManager.GetInstance.AddEventListener("GamePer", data =>
        {
            if ((int)data / 10 != tenths)
            {
                tenths = (int)data / 10;
                Console.WriteLine("[event] GamePer " + data);
            }
        });

        Console.WriteLine("== run 1: onto the colour tile, through the opening of its colour, to the finish");
        Play(LevelScene.CentreX - 150);
        Console.WriteLine("== run 2: onto the colour tile, then into the wall of the other colour");
        tenths = -1;
        Play(LevelScene.CentreX + 150);

        Console.WriteLine("saved Level: " + PlayerPrefs.GetInt("Level", 1));
        for (int level = 1; level <= 2; level++)
        {
            Console.WriteLine("best progress of Level" + level + ": " + PlayerPrefs.GetInt("Level" + level + "Per", 0));
        }
    }

    /// <summary>Plays the saved level: onto the tile at x -3, then through the row ahead at doorX (screen).</summary>
    private static void Play(float doorX)
    {
        LevelScene.Load(PlayerPrefs.GetInt("Level", 1));
        LevelScene.Run(0.5f);
        Console.WriteLine("-- a tap in the bottom band");
        LevelScene.Tap(LevelScene.CentreX, 50);
        LevelScene.Run(0.5f);
        Console.WriteLine("-- a tap that starts, held, and a drag to the colour tile");
        Input.Press(LevelScene.CentreX, LevelScene.CentreY);
        LevelScene.Drag(LevelScene.CentreX - 150, LevelScene.CentreY, 1);
        LevelScene.Run(2.5f);
        LevelScene.Drag(doorX, LevelScene.CentreY, 1);
        LevelScene.Run(3);
        Input.Release();
        LevelScene.Run(8);
    }
}

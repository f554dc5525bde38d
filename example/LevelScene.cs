using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lays out a level scene as the game's level scenes hold it, with the names that the scripts look up,
/// and plays it as a player would: frames at a fixed 60 a second, taps and drags.
/// </summary>
public static class LevelScene
{
    public const float StartZ = -21.7f, FinishZ = 20.3f;
    // The screen's centre, where the ball is seen at the start.
    public const float CentreX = 320, CentreY = 568;

    /// <summary>
    /// Loads the scene "Level&lt;N&gt;": the road, start and finish, camera, label, the player with the ball,
    /// the sound object (once: it is kept across loads), the colour tile color2 to the left, ahead of it
    /// an opening tagged color2 on the left and a wall tagged color3 on the right, and a block beside the road.
    /// </summary>
    public static GameObject Load(int level)
    {
        SceneManager.LoadScene("Level" + level);
        GameObject road = Place(new GameObject("Level" + level), "Platfrom", 0, -0.5f, 0, 10, 1, 100);
        road.AddComponent<MeshRenderer>();
        Place(null, "Start", 0, 0, StartZ);
        Place(null, "Finish", 0, 0, FinishZ);
        GameObject camera = Place(Place(null, "Camera Parent", 0, 0, -32.57f), "Main Camera", 0, 0, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>().enabled = false;
        Place(null, "LevelNo", 0, 0, 0).AddComponent<TextMesh>();
        if (GameObject.Find("Audio") == null)
        {
            GameObject sound = Place(null, "Audio", 0, 0, 0);
            foreach (string name in new[] { "AudioSpeed", "AudioColor", "AudioBut", "AudioSmash" })
            {
                Place(sound, name, 0, 0, 0).AddComponent<AudioSource>();
            }
            sound.AddComponent<SaveBallAudio>();
        }
        GameObject player = Place(null, "Player", 0, 0, -21.7f);
        GameObject ball = Place(player, "Sphere", 0, 0, 0, 1, 1, 1);
        ball.GetComponent<Collider>().isTrigger = true;
        GameObject posui = Place(ball, "posui", 0, 0, 0);
        posui.AddComponent<Animation>();
        for (int i = 0; i < 3; i++)
        {
            Place(posui, "piece" + i, 0, 0, 0).AddComponent<MeshRenderer>();
        }
        Place(ball, "Trails", 0, 0, 0);
        ball.AddComponent<TriggerBall>();
        player.AddComponent<MoveScript>();
        Place(null, "color2", -3, 0, -10, 2, 1, 2);
        Place(null, "Door", -2.5f, 0, 5, 5, 1, 0.5f).tag = "color2";
        Place(null, "Wall", 2.5f, 0, 5, 5, 1, 0.5f).tag = "color3";
        GameObject block = Place(null, "Cube", 7, 0, 0, 1, 1, 1);
        block.AddComponent<Rigidbody>().isKinematic = true;
        block.AddComponent<MoveCube>().Type = RoataionTypeOne.MoveLeftRight;
        return player;
    }

    /// <summary>A new object at a local position under the parent, with a box Collider when a size is given.</summary>
    public static GameObject Place(GameObject parent, string name, float x, float y, float z, float width = 0, float height = 0, float depth = 0)
    {
        GameObject placed = new GameObject(name);
        placed.transform.parent = parent?.transform;
        placed.transform.localPosition = new Vector3(x, y, z);
        if (width > 0)
        {
            placed.AddComponent<Collider>().size = new Vector3(width, height, depth);
        }
        return placed;
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < (int)(seconds * 60); i++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    /// <summary>A tap: press, one frame, release, one frame.</summary>
    public static void Tap(float x, float y)
    {
        Input.Press(x, y);
        Run(1 / 60f);
        Input.Release();
        Run(1 / 60f);
    }

    /// <summary>Moves the held finger evenly to (x, y) over the seconds.</summary>
    public static void Drag(float x, float y, float seconds)
    {
        Vector3 from = Input.mousePosition;
        int frames = (int)(seconds * 60);
        for (int i = 1; i <= frames; i++)
        {
            Input.MoveTo(from.x + (x - from.x) * i / frames, from.y + (y - from.y) * i / frames);
            Engine.Frame(1 / 60f);
        }
    }
}

/*
 * Runs one play of a level. The player object and camera rig advance each frame, a drag steers the
 * child ball within the road, and progress toward the finish is broadcast. Start textures the
 * road, sometimes recolours the background, finds the start and finish markers, registers for
 * GameOver and onReLive, and spawns the finish and sprint effects. overGame orders the run: 0
 * while playing, 1 while dying or just past the finish, 2 once steering and camera movement must
 * stop. Passing the finish goes through stopBall to onSuccess. GameOver leads through showDieOver
 * to a relive or fail screen, and Relive resets for another try.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MoveScript : MonoBehaviour
{
    private GameObject cameraParent1;
    private Transform ball;
    private GameObject cameraParent;
    private Vector3 cameraOffset;
    private float offsetZ;
    private bool isGame;
    private Vector3 offset;
    private Vector3 targetScreenPoint;
    private bool isClick;
    private float finalZ;
    //起点
    private float startZ;
    //终点
    private float finishZ;
    private float finalX;
    private bool isLive;
    //判定是否死亡 0 游戏中，1死亡,2 
    private int overGame;
    private Vector3 startPosition;
    private GameObject start;
    private GameObject finish;
    private bool isOutLine = false;
    private bool IsFinish = false;
    private GameObject Sprint;//冲刺特效
    private GameObject DestinationEff;//到达终点特效
    private bool Gameover;
    private GameObject Trails;

    void Start()
    {


        Debug.Log("当前关卡" + PlayerPrefs.GetInt("Level"));
        // One touch only, so the mouse-button calls below follow a single finger.
        Input.multiTouchEnabled = false;

        // The platform is looked up under Level<n>, then under GameObject, then by the bare name
        // "platform"; the last branch assumes it exists.
        GameObject m_Plat = GameObject.Find("Level" + PlayerPrefs.GetInt("Level", 1) + "/Platfrom");
        // The float is truncated, so type is normally 0, 1 or 2, which loads road1, road2 or
        // road3.
        int type = (int)UnityEngine.Random.Range(0f, 3f);
        if (m_Plat != null)
        {
            m_Plat.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (type + 1));
        }
        else if (GameObject.Find("GameObject/platfrom") != null)
        {
            m_Plat = GameObject.Find("GameObject/platfrom");
            m_Plat.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (type + 1));
        }
        else
        {
            m_Plat = GameObject.Find("platform");
            m_Plat.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/road" + (type + 1));
        }
        // With type 0 the camera keeps its own background; type 1 and 2 draw a random entry from
        // bgArr or bgArr1.
        if (type == 1)
        {
            int bgRandom = (int)UnityEngine.Random.Range(0f, 5f);
            string[] rgb = bgArr[bgRandom].Split(',');
            // Each entry is "R,G,B" from 0 to 255, scaled to Color's 0–1 range: "96,176,241" gives
            // about (0.38, 0.69, 0.95).
            Camera.main.backgroundColor = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);
        }
        else if (type == 2)
        {
            int bgRandom = (int)UnityEngine.Random.Range(0f, 4f);
            string[] rgb = bgArr1[bgRandom].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);
        }
        else if (type == 3)
        {
            int bgRandom = (int)UnityEngine.Random.Range(0f, 4f);
            string[] rgb = bgArr2[bgRandom].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);
        }
        else if (type == 4)
        {
            int bgRandom = (int)UnityEngine.Random.Range(0f, 4f);
            string[] rgb = bgArr3[bgRandom].Split(',');
            Camera.main.backgroundColor = new Color(float.Parse(rgb[0]) / 255, float.Parse(rgb[1]) / 255, float.Parse(rgb[2]) / 255);
        }
        // The markers may use either capitalisation; their z values become startZ and finishZ.
        if (GameObject.Find("Start") != null)
        {
            start = GameObject.Find("Start");
        }
        else
        {
            start = GameObject.Find("start");
        }
        if (GameObject.Find("Finish") != null)
        {
            finish = GameObject.Find("Finish");
        }
        else
        {
            finish = GameObject.Find("finish");
        }

        cameraParent = GameObject.Find("Camera Parent");
        GameObject.Find("LevelNo").GetComponent<TextMesh>().text = "关卡" + PlayerPrefs.GetInt("Level", 1);

        offsetZ = gameObject.transform.position.z - cameraParent.transform.position.z;

        cameraOffset = cameraParent.transform.position;
        // ball is the child that is dragged, and progress is measured from its world z.
        ball = gameObject.transform.Find("Sphere");


        this.startZ = start.transform.position.z;
        this.finishZ = finish.transform.position.z;

        // Both are removed in OnDestroy. GameOver also unsubscribes itself when it fires, and
        // Relive adds it back.
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
        EventManager.GetInstance.AddEventListener("onReLive", Relive);
        // When the flag is set, the run starts without a tap. It is then cleared, so only this one
        // load starts at once.
        if (UIManager.beginGame)
        {
            BeginGame();
            UIManager.beginGame = false;
        }

        //到达终点特效
        DestinationEff = GameObject.Instantiate(Resources.Load("CRA/jiesuanlizi"), cameraParent.transform) as GameObject;
        DestinationEff.transform.localPosition = new Vector3(0, 6.4f, 15.2f);
        DestinationEff.SetActive(false);
        //冲刺特效
        Sprint = GameObject.Instantiate(Resources.Load("CRA/chong"), gameObject.transform.Find("Sphere").gameObject.transform) as GameObject;
        Sprint.transform.localPosition = new Vector3(0, 0, 0);
        Sprint.SetActive(false);
    }


    private string[] bgArr = new string[] { "96,176,241", "236,168,72", "236,104,77", "128,229,198", "203,87,212" };
    private string[] bgArr1 = new string[] { "96,176,241", "236,168,72", "236,104,77", "203,87,212" };
    private string[] bgArr2 = new string[] { "96,176,241", "236,168,72" };
    private string[] bgArr3 = new string[] { "236,168,72", "236,104,77", "203,87,212" };

    /// <summary>
    /// Marks the run as started, records the start time that SaveBallAudio subtracts for its
    /// elapsed-time log, and sends GameBegin; begin does the same.
    /// </summary>
    private void BeginGame()
    {
        isGame = true;
        SaveBallAudio.CurStartTime = System.DateTime.Now;
        EventManager.GetInstance.DispatchEvent("GameBegin", null);
    }
    void OnDestroy()
    {
        Debug.Log("aaaaaaaaaaaaaaaaaaaaaaa");
        // Unregisters, so the shared EventManager stops calling into this component once it is
        // destroyed.
        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        EventManager.GetInstance.RemoveEventListener("onReLive", Relive);
    }
    /// <summary>
    /// onReLive handler: returns to playing, undoes the shattered look and the ball's colour, and
    /// puts the player, ball and camera back at fixed local positions.
    /// </summary>
    private void Relive(object _data)
    {
        Gameover = false;
        Debug.Log("Relive");
        isGame = true;
        isLive = true;
        isClick = false;
        overGame = 0;
        gameObject.transform.Find("Sphere").Find("posui").GetComponent<Animation>().Play("stop");
        // color0 is the no-colour state, in which TriggerBall lets the ball pass anything not
        // tagged Enemy.
        ball.GetComponent<TriggerBall>().colorTag = "color0";
        int count = ball.transform.Find("posui").childCount;
        for (int i = 0; i < count; i++)
        {
            ball.transform.Find("posui").GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = null;
        }
        gameObject.transform.localPosition = new Vector3(0, 0, -21.7f);
        ball.transform.localPosition = new Vector3(0, 0, 0);
        cameraParent.transform.localPosition = new Vector3(0, 0, -32.57f);
        // Trails is assigned only in GameOver, so this relies on a GameOver having come first.
        Trails.SetActive(true);
        // Without this, a second death after a relive would go unnoticed.
        EventManager.GetInstance.AddEventListener("GameOver", GameOver);
    }
    private void GameOver(object _data)
    {
        // Ignores a repeat while dying, and any death after passing 100 percent, since both states
        // set overGame to 1.
        if (overGame == 1)
        {
            return;
        }
        AndroidManager.TJCustomEvent("shqq" + PlayerPrefs.GetInt("Level"), "fail");
        Debug.Log("GameOver");
        //音效
        SaveBallAudio.Instance.PlayAudioSmash();
        //震动
        ADManager.Instance.ShockPhone();
        EventManager.GetInstance.DispatchEvent("showFightAnimation", null);
        EventManager.GetInstance.RemoveEventListener("GameOver", GameOver);
        cameraParent.transform.Find("Main Camera").GetComponent<Animator>().enabled = true;
        overGame = 1;
        Trails = gameObject.transform.Find("Sphere").Find("Trails").gameObject;
        Trails.SetActive(false);
        gameObject.transform.Find("Sphere").Find("posui").GetComponent<Animation>().Play("play");
        // FairyGUI timer: calls showDieOver once, 1 second later, after the shatter animation has
        // started.
        Timers.inst.Add(1, 1, showDieOver);
    }
    private void showDieOver(object param)
    {
        // overGame 2 stops Update. A relive is offered only when adArr contains that ad key;
        // otherwise the fail screen is shown.
        overGame = 2;

        if (UIManager.adArr.IndexOf("level_fail_mfzs") != -1)
        {
            Debug.Log("<<<<" + (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
            EventManager.GetInstance.DispatchEvent("ShowReLive", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
        }
        else
        {
            EventManager.GetInstance.DispatchEvent("ShowFail", null);
        }
        // Saves the best percentage per scene under "<scene name>Per", capped at 100. Start z 0,
        // finish z 200 and ball z 130 give 65, which is stored only if it beats the saved value.
        if ((int)((ball.position.z - startZ) / (finishZ - startZ) * 100) > PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Per", 0))
        {
            if ((int)((ball.position.z - startZ) / (finishZ - startZ) * 100) > 100)
            {
                PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Per", 100);
            }
            else
            {
                PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Per", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
            }
        }
    }
    /// <summary>
    /// Runs 1.5 s after passing 100 percent. overGame 2 freezes steering and the camera, and
    /// Gameover keeps the player moving until onSuccess clears it 2 s later.
    /// </summary>
    private void stopBall(object param)
    {
        overGame = 2;
        Gameover = true;
        Timers.inst.Add(2, 1, onSuccess);
    }
    [SerializeField]
    float speed = 0.07f;
    // Update is called once per frame
    void Update()
    {

        // Comes before the overGame check, so after stopBall the player keeps moving while the
        // camera stays put.
        if(Gameover==true)
        {
            gameObject.transform.Translate(new Vector3(0, 0, speed));
        }


        if (overGame == 2 || Time.timeScale == 0)
        {
            return;
        }
        if (!isGame)
        {

            if (Input.GetMouseButtonDown(0))
            {
                // A tap in a band at the bottom of the screen does not start the run. The band is
                // sized for a 1136-pixel height and scaled: 234 * 2272 / 1136 = 468 pixels on a
                // 2272-pixel screen, or 104 instead of 234 when GetIconCount is below 4.
                if (AndroidManager.GetIconCount() >= 4)
                {                    if (Input.mousePosition.y < 234 * Screen.height/1136 )
                    {                        return;
                    }
                    
                }
                else {
                    if (Input.mousePosition.y < 104 * Screen.height / 1136)
                    {                        return;
                    }
                }
               
                // Invoke looks begin up by name, so renaming the method breaks this. The same
                // press also starts a drag further down.
                Invoke("begin", 0.2f);
            }
        }
        if (isGame)
        {
            // Percent = (ball z - startZ) / (finishZ - startZ) * 100, sent as GamePer every frame.
            EventManager.GetInstance.DispatchEvent("GamePer", (int)((ball.position.z - startZ) / (finishZ - startZ) * 100));
            // IsFinish makes this run once. The saved level goes up at once, capped at
            // FightUI.maxLevel.
            if (((int)((ball.position.z - startZ) / (finishZ - startZ) * 100) >= 100)&&!IsFinish)
            {
                Debug.Log("到达终点");
                int level = PlayerPrefs.GetInt("Level", 1);
                AndroidManager.TJCustomEvent("shqq" + PlayerPrefs.GetInt("Level"), "success");
                if (level < FightUI.maxLevel)
                {
                    PlayerPrefs.SetInt("Level", level + 1);
                    level++;
                }
                IsFinish = true;
                DestinationEff.SetActive(true);
                Sprint.SetActive(true);
                SaveBallAudio.Instance.PlayAudioSpeed();
                speed = 0.3f;

            }
          
                gameObject.transform.Translate(new Vector3(0, 0, speed));
          
            // Player and camera move by the same amount, so the ball keeps its place in view.
            cameraParent.transform.Translate(new Vector3(0, 0, speed));
            // Needs more than 100 and overGame 0, so a death already under way blocks the finish
            // sequence.
            if (((ball.position.z - startZ) / (finishZ - startZ) * 100) > 100 && overGame == 0)
            {
                overGame = 1;
                Timers.inst.Add(1.5f, 1, stopBall);
            }
        }
        if (overGame == 1)
        {
            return;
        }
        // On press, records the ball's screen depth and the world offset between ball and pointer,
        // so the ball keeps its place relative to the finger instead of jumping to it.
        if (Input.GetMouseButtonDown(0))
        {
            isClick = true;
            targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
            offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
            oriZ = ball.localPosition.z;
        }
        if (isClick)
        {
            Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z);
            Vector3 curPosition = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(curScreenPoint);

            finalX = (curPosition + offset).x;
            // finalZ here is still last frame's value, because it is reassigned below. For target
            // z above 0, x may reach ±4.5. At or behind z 0 the bound narrows with z: at z -2 it
            // is 4.3 - 2 * 0.65 / 4.5 ≈ 4.01.
            if (oriZ + finalZ * 1.5f > 0)
            {
                if ((finalX) > 4.5f)
                {
                    isOutLine = true;
                    finalX = 4.5f;
                }
                if ((finalX) < -4.5f)
                {
                    isOutLine = true;
                    finalX = -4.5f;
                }
            }
            else
            {
                if ((finalX) > 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {
                    isOutLine = true;
                    finalX = 4.3f + (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
                if ((finalX) < -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f)
                {
                    isOutLine = true;
                    finalX = -4.3f - (oriZ + finalZ * 1.5f) * 0.65f / 4.5f;
                }
            }
            // Vertical pointer movement drives forward movement: the world y of pointer plus
            // offset, scaled by 1.5 and added to oriZ.
            finalZ = (curPosition + offset).y;

            movePos.x = finalX;
            movePos.y = 0;
            movePos.z = oriZ + finalZ * 1.5f;
            // Forward position is clamped to -2..22.82; oriZ 20 with finalZ 2 gives 23, clamped to
            // 22.82.
            movePos.z = movePos.z < -2 ? -2 : movePos.z;
            movePos.z = movePos.z > 22.82f ? 22.82f : movePos.z;
            ball.localPosition = movePos;
            // After a clamp, the grab is re-anchored at the clamped spot, so moving the finger
            // back acts at once instead of first undoing the overshoot.
            if (isOutLine)
            {
                isOutLine = false;
                targetScreenPoint = cameraParent.transform.Find("Main Camera").GetComponent<Camera>().WorldToScreenPoint(ball.position);
                offset = ball.position - cameraParent.transform.Find("Main Camera").GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, targetScreenPoint.z));
                oriZ = ball.localPosition.z;
            }

        }

        if (Input.GetMouseButtonUp(0))
        {

            isClick = false;
        }

    }
    private void begin()
    {
        isGame = true;
        SaveBallAudio.CurStartTime = System.DateTime.Now;
        EventManager.GetInstance.DispatchEvent("GameBegin", null);
    }
    private Vector3 movePos;
    /// <summary>
    /// Ends the coasting that stopBall started; overGame stays 2, so Update does nothing more.
    /// </summary>
    void onSuccess(object param)
    {
        Gameover = false;

    }

    private float oriZ;
}

/*
 * Gives the ball its colour and decides which trigger contacts end the run. Start spawns a hidden
 * trail effect under the ball for each of color1 to color8. OnTriggerEnter sends GameOver for
 * Enemy-tagged objects. It adopts the colour of objects whose name contains "color". For other
 * objects it sends GameOver when the ball has a colour and the object's tag differs from it.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class TriggerBall : MonoBehaviour
{
    Dictionary<string, GameObject> Eff = new Dictionary<string, GameObject>();
    // Use this for initialization
    void Start()
    {
        // Only color1 to color8 exist in Eff, so a colour object with any other name fails the Eff
        // lookups below.
        for (int i = 1; i < 9; i++)
        {
            string colorName = "color" + i;
            GameObject trail = GameObject.Instantiate(Resources.Load("CRA/" + colorName), gameObject.transform) as GameObject;
            trail.transform.localPosition = new Vector3(0, 0, 0);
            trail.SetActive(false);
            Eff.Add(colorName, trail);//尾迹特效
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
    //小球颜色标记
    public string colorTag = "color0";
    List<string> color = new List<string>();
    private void OnTriggerEnter(Collider other)
    {
        Regex rg = new Regex("color");
        if (other.tag == "Enemy")
        {
            EventManager.GetInstance.DispatchEvent("GameOver", null);
        }
        else if (rg.IsMatch(other.name))
        {
            //播放变色音效
            SaveBallAudio.Instance.PlayAudioColor();

            Debug.Log(other.name);
            colorTag = other.name;
            int count = transform.Find("posui").childCount;
            for (int i = 0; i < count; i++)
            {
                transform.Find("posui").GetChild(i).GetComponent<MeshRenderer>().material.mainTexture = Resources.Load<Texture>("Texture/" + other.name);
            }
            // color holds the colours taken; its last one is the trail shown, which a new colour turns off.
            if (color.Count <= 0)
            {
                Eff[other.name].SetActive(true);
            }
            else
            {
                // Only the last index can pass the check. It hides the current trail and shows the
                // new one, and taking the same colour twice in a row changes nothing.
                for (int i = 0; i < color.Count; i++)
                {
                    if (color[i] != other.name && i == color.Count - 1)
                    {
                        Eff[color[i]].SetActive(false);
                        Eff[other.name].SetActive(true);
                    }
                }
            }
            color.Add(other.name);
        }

        //碰撞物体至少是我的颜色-因为颜色0和碰撞到其他物体时会
        else if (other.name != "Finish" && other.name != "finish" && other.name != "line" && other.name != "Quad" && other.name != "Platfrom" && colorTag != "color0" && colorTag != other.tag)
        {//这里的other是我被碰撞的物体，name是物体的名字
            // Reached for objects outside the named scenery when the ball has a colour and the
            // object's tag differs from it; a color0 ball passes these.
            Debug.Log(other.name);
            EventManager.GetInstance.DispatchEvent("GameOver", null);

        }
    }
}

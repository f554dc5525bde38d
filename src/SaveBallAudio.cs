using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton for sound effects that also records run timing. The instance is expected to come from
/// a scene object that has AudioSpeed, AudioColor, AudioBut and AudioSmash children.
/// </summary>
public class SaveBallAudio : MonoBehaviour {
    private static bool isAudio = false;
    private static SaveBallAudio _instance;
    private static AudioSource AudioSpeed;
    private static AudioSource AudioColor;
    private static AudioSource AudioBut;
    private static AudioSource AudioSmash;
    public static SaveBallAudio Instance
    {
        get
        {
            if (_instance == null)
            {
                // Only before the scene instance's Awake: a MonoBehaviour made with new has no
                // GameObject, but the AudioSource fields are static.
                _instance = new SaveBallAudio();
            }
            return _instance;
        }
    }
    private void Awake()
    {
        // Only the first instance is kept across loads and holds the AudioSource references; a copy
        // in a reloaded scene goes with that scene.
        if (!isAudio)
        {
            DontDestroyOnLoad(gameObject);
            isAudio = true;
            _instance = this;

            AudioSpeed = transform.Find("AudioSpeed").GetComponent<AudioSource>();
            AudioColor = transform.Find("AudioColor").GetComponent<AudioSource>();
            AudioBut = transform.Find("AudioBut").GetComponent<AudioSource>();
            AudioSmash = transform.Find("AudioSmash").GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// 冲刺音效
    /// </summary>
    public void PlayAudioSpeed()
    {
        // Readiness of the revive ad is requested here, before the fail screen may need it.
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        Debug.Log("冲刺音效");
        AudioSpeed.Play();
        //到达碎片时间
        LastEndTime = DateTime.Now;
        // CurStartTime is set by MoveScript when the run begins.
        delaTime = LastEndTime - CurStartTime;
        Debug.Log("_____________________成功用时" + delaTime);
    }
    /// <summary>
    /// 变色音效
    /// </summary>
    public void PlayAudioColor()
    {
        Debug.Log("变色音效");
        AudioColor.Play();
    }
    /// <summary>
    /// 按钮音效
    /// </summary>
    public void PlayAudioBut()
    {
        Debug.Log("按钮音效");
        AudioBut.Play();
    }
    /// <summary>
    /// 死亡碎裂音效
    /// </summary>
    public void PlayAudioSmash()
    {
        Debug.Log("死亡碎裂音效");
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        AndroidManager.FailLevel("shqq" + PlayerPrefs.GetInt("Level"), "");
        AudioSmash.Play();
        //死亡碎片时间
        LastEndTime = DateTime.Now;
        delaTime = LastEndTime - CurStartTime;
        Debug.Log("_____________________失败用时" + delaTime);
    }
    public static DateTime CurStartTime = new DateTime();//常规关卡开始时间
    public static DateTime LastEndTime = new DateTime();//最终关卡完成时间
    public static TimeSpan delaTime = new TimeSpan();
    //统计时间
    Dictionary<string, string> Attributes;
}

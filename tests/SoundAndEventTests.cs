/*
 * These tests check that the sound object is kept across a scene change, so each of its four
 * sounds still plays once. They also check how EventManager dispatches to a listener that removes
 * itself, and that an event with no listeners does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SoundAndEventTests : GameTest
{
    [Fact]
    public void TheSoundObjectOutlivesItsSceneAndPlaysEachSound()
    {
        Load();
        SceneManager.LoadScene("Level2");
        // The loaded level's objects are gone, but SaveBallAudio.Instance and its Audio children
        // remain.
        Assert.Null(GameObject.Find("Camera Parent"));
        SaveBallAudio.Instance.PlayAudioSpeed();
        SaveBallAudio.Instance.PlayAudioColor();
        SaveBallAudio.Instance.PlayAudioBut();
        SaveBallAudio.Instance.PlayAudioSmash();
        foreach (string sound in new[] { "AudioSpeed", "AudioColor", "AudioBut", "AudioSmash" })
        {
            Assert.Equal(1, Plays(sound));
        }
    }

    [Fact]
    public void AListenerMayRemoveItselfWhileCalledAndAnEventNobodyHearsDoesNothing()
    {
        List<string> calls = new List<string>();
        Action<object> once = null;
        // The listener removes itself while it is being called. Even so, the other listener still
        // hears the same dispatch, and the removed one hears nothing later.
        once = data =>
        {
            calls.Add("once " + data);
            EventManager.GetInstance.RemoveEventListener("test", once);
        };
        Action<object> always = data => calls.Add("always " + data);
        EventManager.GetInstance.AddEventListener("test", once);
        EventManager.GetInstance.AddEventListener("test", always);
        EventManager.GetInstance.DispatchEvent("test", 1);
        EventManager.GetInstance.DispatchEvent("test", 2);
        // Dispatching a name that nobody listens for adds no calls and does not throw.
        EventManager.GetInstance.DispatchEvent("nobody hears this", 3);
        EventManager.GetInstance.RemoveEventListener("test", always);
        Assert.Equal(new[] { "once 1", "always 1", "always 2" }, calls);
    }
}

/*
 * Plays the sound path at the index an animation event passes, with 0.1f; an index past the
 * array's end only logs a message.
 */
using UnityEngine;

public class AnimationAudio : MonoBehaviour {

    public string[] soundFilePath;
    public void OnPlaySound(int index)
    {
        if (soundFilePath.Length > index)
        {
            AudioManager.PlaySound(soundFilePath[index], 0.1f);
        }
        else
        { Debug.Log("IndexOutOfRangeException!"); }
    }

}

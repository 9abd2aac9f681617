/*
 * A frame-by-frame sprite animator. Play stops every coroutine on the component and starts one
 * that shows each frame of the chosen Animations entry, waiting FramePerSecond seconds between
 * frames. At the end it restarts if loop is set, or else plays link if Canlink is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Animations
{
    public Sprite[] Frames;
    public float FramePerSecond;
    public bool loop;

    public bool Canlink;
    public int link;
}
public class DalredorAnimator : MonoBehaviour
{
    public Animations[] animations;
    public SpriteRenderer sprite;
    public int StartFrame;


    private void Start()
    {
        Play(StartFrame);
    }
    public void Play(int index)
    {
        // Stopping all coroutines ensures only one animation drives the sprite at a time.
        StopAllCoroutines();
        StartCoroutine(PlayFrames(index));

    }


    IEnumerator PlayFrames(int index)
    {

        for (int i = 0; i < animations[index].Frames.Length; i++)
        {
            sprite.sprite = animations[index].Frames[i];
            yield return new WaitForSeconds(animations[index].FramePerSecond);
        }

        if (animations[index].loop)
        {
            StartCoroutine(PlayFrames(index));
        }else if (animations[index].Canlink)
        {
            Play(animations[index].link);
        }

    }
}

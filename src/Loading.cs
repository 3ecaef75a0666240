/*
 * Acts as a short buffer scene. Awake freezes game time by setting Time.timeScale to 0, so Update
 * times itself with the unscaled realtimeSinceStartup clock. Once more than 0.25 seconds have
 * passed, it tells Scenes the load is complete, once.
 */
using System;
using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
    private float startTime;

    private bool started;

    private bool ended;

    private float buffer;

    public Loading()
    {
        buffer = 0.25f;
    }
    public virtual void Awake()
    {
        Startup.Init();
        Time.timeScale = 0f;
        startTime = Time.realtimeSinceStartup;
        started = true;
    }

    public virtual void Update()
    {
        if (!started)
        {
            return;
        }
        if (!ended)
        {
            float elapsed = Time.realtimeSinceStartup - startTime;
            if (!(elapsed <= buffer))
            {
                ended = true;
                Scenes.Instance().OnLoadSceneComplete();
            }
        }
    }

    public virtual void Main()
    {
    }
}

/*
 * Shows the loading screen reached from the main menu's play button: a random hint image, an ad
 * picture fetched over the web, and a countdown that then loads gameplay. The Content panel slides
 * in as on the menu screens; when it lands, AnimateEnter starts the LoadAd coroutine, which fills
 * the texture field if a valid image arrives. Update counts timer down from 3 seconds and swaps
 * the ad in when it is ready. When time runs out, it sets selected to the gameplay scene name and
 * loads it. A click instead stores the clicked name and slides out before loading that scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class LoadingWebAdvertisement : MonoBehaviour
{
    private GameObject content;

    private string selected;

    private bool entered;

    private bool exited;

    private float timer;

    private GameObject ad;

    private Texture2D texture;

    private bool loaded;

    public LoadingWebAdvertisement()
    {
        selected = string.Empty;
        timer = 3f;
    }
    public virtual void Awake()
    {
        Startup.Init();
        content = transform.Find("Content").gameObject;
        Vector3 pos = content.transform.localPosition;
        pos.y = 1364;
        content.transform.localPosition = pos;
        ad = content.transform.Find("Ad").gameObject;
        GameObject hint = content.transform.Find("Hint").gameObject;
        // Random.Range with int arguments excludes the upper bound, so this picks 0 to 13. The
        // path then ends in a number from 1 to 14, e.g. Loading/load_hint7.
        string path = "Loading/load_hint" + (UnityEngine.Random.Range(0, 14) + 1);
        hint.renderer.material.mainTexture = (Texture)Resources.Load(path, typeof(Texture2D));
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        AnimateEnter();
        AnimateExit();
        if (entered && selected.Length == 0)
        {
            timer -= Time.deltaTime;
            // The ad is shown once the countdown is at or below 1 second and a download has
            // finished; the timer is then reset to 3. With an ad the screen stays about 5 seconds
            // (2 before it, 3 after), without one about 3. An ad that arrives after the countdown
            // reaches 0 is never shown.
            if (!(timer > 1f) && texture && !loaded)
            {
                ad.renderer.material.mainTexture = texture;
                timer = 3f;
                loaded = true;
            }
            if (!(timer <= 0f))
            {
                return;
            }
            selected = "Gameplay";
            // For a level of type MiniGame the scene name becomes Gameplay_ followed by the level
            // name; other levels load plain Gameplay.
            if (Levels.Instance().selected.type == "MiniGame")
            {
                selected = selected + "_" + Levels.Instance().selected.name;
            }
            // Scene loads straight away, with no slide-out; a click slides out through AnimateExit.
            OnExit();
        }
    }

    public virtual void AnimateEnter()
    {
        if (!entered)
        {
            checked
            {
                if (selected.Length == 0)
                {
                    float target = 0f;
                    float speed = Mathf.Abs(content.transform.localPosition.y - target);
                    speed *= 15f;
                    if (!(speed <= 2500f)) speed = 2500f;
                    if (!(speed >= 100f)) speed = 100f;
                    float dy = content.transform.localPosition.y - speed * Time.deltaTime;
                    if (!(dy > target))
                    {
                        dy = target;
                        entered = true;
                        // The download starts only when the slide-in lands, and only once, since
                        // this block is skipped after entered is set.
                        StartCoroutine(LoadAd());
                    }
                    Vector3 pos = content.transform.localPosition;
                    pos.y = dy;
                    content.transform.localPosition = pos;
                }
            }
        }
    }

    public virtual void AnimateExit()
    {
        if (!exited)
        {
            checked
            {
                if (selected.Length != 0)
                {
                    float target = -1364f;
                    float speed = Mathf.Abs(target) - Mathf.Abs(content.transform.localPosition.y - target);
                    speed *= 15f;
                    if (!(speed <= 2500f)) speed = 2500f;
                    if (!(speed >= 100f)) speed = 100f;
                    float dy = content.transform.localPosition.y - speed * Time.deltaTime;
                    if (!(dy > target))
                    {
                        dy = target;
                        exited = true;
                    }
                    Vector3 pos = content.transform.localPosition;
                    pos.y = dy;
                    content.transform.localPosition = pos;
                    if (exited)
                    {
                        OnExit();
                    }
                }
            }
        }
    }

    public virtual void OnClick(string target)
    {
        checked
        {
            // Any click is taken, at any time, and target is later passed unchanged to LoadScene.
            // Button names here must therefore be scene names.
            selected = target;
            Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
            for (int i = 0; i < colliders.Length; i++)
            {
                ((Collider)colliders[i]).enabled = false;
            }
            Sound.Instance().sfxClickButton.Play();
        }
    }

    public virtual void OnExit()
    {
        Scenes.Instance().LoadScene(selected);
    }

    private IEnumerator LoadAd()
    {
        // With no network the coroutine ends and texture stays null, so Update never shows an ad.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield break;
        }
        // The index from Advertisements picks which ad image to request; the GetNoCache result is
        // appended after the file name.
        string url = Services.host + "ingameads/ad_web" + Advertisements.Instance().GetLoadingWebAdvertisementIndex() + ".png" + Services.GetNoCache();
        WWW www = new WWW(url);
        // Yielding the WWW object suspends the coroutine until the request finishes.
        yield return www;

        // Each read of www.texture makes a new texture, so it is read once and destroyed after.
        Texture2D downloaded = (www != null && string.IsNullOrEmpty(www.error)) ? www.texture : null;
        if (downloaded && Textures.IsTextureValid(downloaded))
        {
            // The kept copy is filled from the raw bytes with LoadImage, which sets its size and
            // contents from the image data. The texture decoded by www serves only the validity
            // check and is destroyed below.
            texture = new Texture2D(downloaded.width, downloaded.height, TextureFormat.RGB24, false);
            texture.LoadImage(www.bytes);
        }
        if (downloaded) Destroy(downloaded);
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }

    public virtual void Main()
    {
    }
}

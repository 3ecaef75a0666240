using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Pre-game screen showing a random hint and, when one downloads in time, an advert, then starting
/// gameplay after a countdown.
/// </summary>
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
        // Countdown in seconds before gameplay is loaded; it is reset once an advert is shown.
        timer = 3f;
    }
    public virtual void Awake()
    {
        Startup.Init();
        content = (GameObject)((Component)transform.Find("Content")).gameObject;
        {
            int num = 1364;
            Vector3 vector = content.transform.localPosition;
            float num2;
            vector.y = (num2 = num);
            Vector3 vector2;
            content.transform.localPosition = (vector2 = vector);
        }
        ad = (GameObject)((Component)content.transform.Find("Ad")).gameObject;
        {
            GameObject hint = (GameObject)((Component)content.transform.Find("Hint")).gameObject;
            // Picks one of 14 hint textures, numbered 1 to 14, since Range with ints excludes the
            // upper bound.
            string path = RuntimeServices.op_Addition("Loading/load_hint", (object)(UnityEngine.Random.Range(0, 14) + 1));
            hint.renderer.material.mainTexture = (Texture)Resources.Load(path, typeof(Texture2D));
        }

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
            // The advert is shown only when the countdown has at most one second left, after which
            // the timer restarts at 3 so it stays visible for 3 seconds; it shows at most once.
            if (!(timer > 1f) && (bool)(UnityEngine.Object)texture && !loaded)
            {
                ad.renderer.material.mainTexture = (Texture)texture;
                timer = 3f;
                loaded = true;
            }
            if (!(timer <= 0f))
            {
                return;
            }
            selected = "Gameplay";
            // Mini games load a scene named "Gameplay_" plus the level name.
            if (Levels.Instance().selected.type == "MiniGame")
            {
                selected = RuntimeServices.op_Addition(selected, RuntimeServices.op_Addition("_", Levels.Instance().selected.name));
            }
            // Scene loads straight away, with no slide-out; a click slides out through AnimateExit.
            OnExit();
        }
    }

    public virtual void AnimateEnter()
    {
        LoadingWebAdvertisement self_ = this;
        if (!entered)
        {
            checked
            {
                if (selected.Length == 0)
                {
                    float num = 0f;
                    float num2 = Mathf.Abs(content.transform.localPosition.y - num);
                    num2 *= 15f;
                    if (!(num2 <= 2500f)) num2 = 2500f;
                    if (!(num2 >= 100f)) num2 = 100f;
                    float num4 = content.transform.localPosition.y - num2 * Time.deltaTime;
                    if (!(num4 > num))
                    {
                        num4 = num;
                        entered = true;
                        // Download begins only after the slide-in ends, so the countdown and the
                        // download start together.
                        StartCoroutine(self_.LoadAd());
                    }
                    Vector3 vector = content.transform.localPosition;
                    vector.y = num4;
                    content.transform.localPosition = vector;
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
                    float num = -1364f;
                    float num2 = Mathf.Abs(num) - Mathf.Abs(content.transform.localPosition.y - num);
                    num2 *= 15f;
                    if (!(num2 <= 2500f)) num2 = 2500f;
                    if (!(num2 >= 100f)) num2 = 100f;
                    float num4 = content.transform.localPosition.y - num2 * Time.deltaTime;
                    if (!(num4 > num))
                    {
                        num4 = num;
                        exited = true;
                    }
                    Vector3 vector = content.transform.localPosition;
                    vector.y = num4;
                    content.transform.localPosition = vector;
                    if (exited)
                    {
                        OnExit();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other screens, this accepts a click at any time and overwrites any earlier
    /// choice.
    /// </summary>
    public virtual void OnClick(string target)
    {
        checked
        {
            selected = target;
            Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(Collider));
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                ((Collider)componentsInChildren[i]).enabled = false;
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
        // With no network the screen shows only the hint and proceeds after the countdown.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield break;
        }
        // A cache-busting suffix is appended so the advert is fetched fresh every time.
        string p = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(Services.host, "ingameads/ad_web"), (object)Advertisements.Instance().GetLoadingWebAdvertisementIndex()), ".png"), Services.GetNoCache());
        WWW www = new WWW(p);
        yield return (object)www;

        // Each read of www.texture makes a new texture, so it is read once and destroyed after.
        Texture2D downloaded = (www != null && string.IsNullOrEmpty(www.error)) ? www.texture : null;
        if ((bool)(UnityEngine.Object)downloaded && Textures.IsTextureValid(downloaded))
        {
            // A new texture is decoded from the raw bytes rather than kept from the request, so it
            // outlives the disposed request.
            texture = new Texture2D(downloaded.width, downloaded.height, TextureFormat.RGB24, false);
            texture.LoadImage(www.bytes);
        }
        if ((bool)(UnityEngine.Object)downloaded) Destroy(downloaded);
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

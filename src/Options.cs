using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Settings screen for control scheme and the two volume sliders; each change is saved to
/// PlayerPrefs at once.
/// </summary>
[Serializable]
public class Options : MonoBehaviour
{
    private GameObject content;

    private string selected;

    private bool entered;

    private bool exited;

    private string controlScheme;

    private float sfx;

    private float music;

    public Options()
    {
        selected = string.Empty;
    }
    public virtual void Awake()
    {
        Startup.Init();
        SingleTouch.Instance().EnableInput(false);
        content = (GameObject)((Component)transform.Find("Content")).gameObject;
        int num = 1364;
        Vector3 vector = content.transform.localPosition;
        float num2;
        vector.y = (num2 = num);
        Vector3 vector2;
        content.transform.localPosition = (vector2 = vector);
    }

    public virtual void Start()
    {
        Options self_ = this;
        // Missing keys read back as an empty string and 0, so a first run shows no scheme selected
        // and both sliders at zero.
        controlScheme = PlayerPrefs.GetString("ControlScheme");
        sfx = PlayerPrefs.GetFloat("Sfx");
        music = PlayerPrefs.GetFloat("Music");
        // Rendering happens in Start so the slider components' Awake, which sets their range, has
        // already run.
        self_.RenderOptions();
    }

    public virtual void Update()
    {
        AnimateEnter();
        AnimateExit();
    }

    public virtual void AnimateEnter()
    {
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
                    }
                    Vector3 vector = content.transform.localPosition;
                    vector.y = num4;
                    content.transform.localPosition = vector;
                    if (entered)
                    {
                        SingleTouch.Instance().EnableInput(true);
                    }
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
    /// Only the first click counts, and only after the slide-in has finished.
    /// </summary>
    public virtual void OnClick(string target)
    {
        if (entered)
        {
            checked
            {
                if (selected.Length == 0)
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
        }
    }

    public virtual void OnExit()
    {
        string text = selected;
        string text2 = text;
        if (text2 == "BtnHome")
        {
            Scenes.Instance().LoadScene("Title");
        }
        else
        {
            if (!(text2 == "BtnBack"))
            {
                return;
            }
            Scenes.Instance().LoadScene("MainMenu");
        }
    }

    public virtual void OnClickControlScheme(string value)
    {
        Options self_ = this;
        // Schemes are stored in lower case, matching the lowered button names compared in
        // RenderControlScheme.
        SetControlScheme(value.ToLower());
        self_.RenderControlScheme();
    }

    /// <summary>
    /// Writes the preference straight away; no separate save step is needed.
    /// </summary>
    public virtual void SetControlScheme(string value)
    {
        controlScheme = value;
        PlayerPrefs.SetString("ControlScheme", controlScheme);
    }

    /// <summary>
    /// Called by the sliders with a value in 0..1; any type other than "Sfx" or "Music" is ignored.
    /// </summary>
    public virtual void SetVolume(string type, float value)
    {
        string text = type;
        string text2 = text;
        if (!(text2 == "Sfx"))
        {
            if (!(text2 == "Music"))
            {
                return;
            }
            music = value;
            PlayerPrefs.SetFloat("Music", music);
        }
        else
        {
            sfx = value;
            PlayerPrefs.SetFloat("Sfx", sfx);
        }
    }

    private void RenderOptions()
    {
        Options self_ = this;
        self_.RenderControlScheme();
        self_.RenderAudio();
    }

    /// <summary>
    /// Each slider is matched by the name of its parent object, "Sfx" or "Music".
    /// </summary>
    private void RenderAudio()
    {
        GameObject gameObject = GameObject.Find("Content");
        Options_Slider_Audio[] array = gameObject.GetComponentsInChildren<Options_Slider_Audio>();
        for (int num = 0; num < array.Length; num++)
        {
            Options_Slider_Audio options_Slider_Audio = array[num];
            string name = options_Slider_Audio.transform.parent.name;
            if (name == "Sfx")
            {
                options_Slider_Audio.Render(sfx);
            }
            else if (name == "Music")
            {
                options_Slider_Audio.Render(music);
            }
        }
    }

    private void RenderControlScheme()
    {
        GameObject gameObject = GameObject.Find("ControlSchemes");
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)gameObject.transform);
        while (enumerator.MoveNext())
        {
            object current = enumerator.Current;
            Transform transform = current as Transform;
            UnityRuntimeServices.Update(enumerator, current);
            // Only children with a collider are treated as scheme buttons; the selected one is the
            // one whose lowered name equals the saved scheme.
            if ((bool) (UnityEngine.Object) ((Component) transform).gameObject.collider)
            {
                UIButton component = ((Component) transform).gameObject.GetComponent<UIButton>();
                component.SetSelected(((Component) transform).gameObject.name.ToLower() == controlScheme);
            }
        }
    }

    public virtual void Main()
    {
    }
}

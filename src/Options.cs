/*
 * Runs the options screen, which saves the control scheme and the sound effect and music volumes
 * in PlayerPrefs. It slides its Content panel in and out like the other menus, and only BtnHome
 * and BtnBack leave the screen. Start reads the saved values and draws them: the matching control
 * scheme button is marked selected, and each Options_Slider_Audio knob is placed for its volume.
 * Scheme buttons call OnClickControlScheme and sliders call SetVolume while dragged, so each
 * change is saved at once and not on leaving.
 */
using System;
using UnityEngine;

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
        content = transform.Find("Content").gameObject;
        Vector3 pos = content.transform.localPosition;
        pos.y = 1364;
        content.transform.localPosition = pos;
    }

    public virtual void Start()
    {
        // Missing keys read as an empty string and 0. On a first visit no scheme button is
        // selected, and both sliders sit at their minimum position, setting both volumes to 0
        // through Render.
        controlScheme = PlayerPrefs.GetString("ControlScheme");
        sfx = PlayerPrefs.GetFloat("Sfx");
        music = PlayerPrefs.GetFloat("Music");
        // This runs in Start, after every slider's Awake has set the min, max and distance that
        // Render needs.
        RenderOptions();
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
                    float target = 0f;
                    // Speed is 15 times the remaining distance, held between 100 and 2500, easing
                    // from the cap down to 100 as the panel nears y 0.
                    float speed = Mathf.Abs(content.transform.localPosition.y - target);
                    speed *= 15f;
                    if (!(speed <= 2500f)) speed = 2500f;
                    if (!(speed >= 100f)) speed = 100f;
                    float dy = content.transform.localPosition.y - speed * Time.deltaTime;
                    if (!(dy > target))
                    {
                        dy = target;
                        entered = true;
                    }
                    Vector3 pos = content.transform.localPosition;
                    pos.y = dy;
                    content.transform.localPosition = pos;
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
                    float target = -1364f;
                    // For y in -1364..0 this is -y, so the exit starts at 100 and reaches 2500
                    // about 167 units down.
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
        // One click per visit, after the slide-in. Every collider under this object is turned off,
        // so nothing more here can be clicked while the panel leaves.
        if (entered)
        {
            checked
            {
                if (selected.Length == 0)
                {
                    selected = target;
                    Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        ((Collider)colliders[i]).enabled = false;
                    }
                    Sound.Instance().sfxClickButton.Play();
                }
            }
        }
    }

    public virtual void OnExit()
    {
        if (selected == "BtnHome")
        {
            Scenes.Instance().LoadScene("Title");
        }
        else
        {
            if (selected != "BtnBack")
            {
                return;
            }
            Scenes.Instance().LoadScene("MainMenu");
        }
    }

    public virtual void OnClickControlScheme(string value)
    {
        // The value is lowercased before saving, and RenderControlScheme compares lowercased
        // button names, so the case of the button name does not matter.
        SetControlScheme(value.ToLower());
        RenderControlScheme();
    }

    public virtual void SetControlScheme(string value)
    {
        controlScheme = value;
        PlayerPrefs.SetString("ControlScheme", controlScheme);
    }

    public virtual void SetVolume(string type, float value)
    {
        // type is the slider's parent object name; only Sfx and Music are stored, and any other
        // name is ignored.
        if (type != "Sfx")
        {
            if (type != "Music")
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
        RenderControlScheme();
        RenderAudio();
    }

    private void RenderAudio()
    {
        // GameObject.Find searches the whole scene for an object named Content. Sliders are told
        // apart by their parent object's name, the same name SetVolume receives while dragging.
        Options_Slider_Audio[] sliders = GameObject.Find("Content").GetComponentsInChildren<Options_Slider_Audio>();
        for (int i = 0; i < sliders.Length; i++)
        {
            Options_Slider_Audio slider = sliders[i];
            string name = slider.transform.parent.name;
            if (name == "Sfx")
            {
                slider.Render(sfx);
            }
            else if (name == "Music")
            {
                slider.Render(music);
            }
        }
    }

    private void RenderControlScheme()
    {
        foreach (Transform scheme in GameObject.Find("ControlSchemes").transform)
        {
            // Only children with a collider count as scheme buttons. The one whose lowercased name
            // equals the saved scheme is marked selected and the rest are unmarked, e.g. a child
            // named ABC matches a saved abc.
            if (scheme.gameObject.collider)
            {
                UIButton button = scheme.gameObject.GetComponent<UIButton>();
                button.SetSelected(scheme.gameObject.name.ToLower() == controlScheme);
            }
        }
    }

    public virtual void Main()
    {
    }
}

/*
 * Runs the instructions screen. On load the Content panel is placed at y 1364 and input is turned
 * off. Each frame AnimateEnter then eases the panel down to y 0 and turns input back on. The first
 * accepted click stores the button name in selected and disables every child collider. That starts
 * AnimateExit, which slides the panel to y -1364 and then calls OnExit to load the scene for that
 * button. The entered, exited and selected fields are the shared state that keeps slide-in, click
 * and slide-out in that order.
 */
using System;
using UnityEngine;

[Serializable]
public class Instructions : MonoBehaviour
{
    private GameObject content;

    private string selected;

    private bool entered;

    private bool exited;

    public Instructions()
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
        // The pages are the children named "1" and "2" under the object named ScrollPane. If
        // either is missing, Find returns null and the .gameObject access throws.
        UIScrollPane scrollPane = (UIScrollPane)GameObject.Find("ScrollPane").GetComponent(typeof(UIScrollPane));
        GameObject[] views = new GameObject[]
        {
            scrollPane.transform.Find("1").gameObject,
            scrollPane.transform.Find("2").gameObject
        };
        scrollPane.InitIncremental(Camera.main, UIScrollPane.Axis.Horizontal, 1, views);
        // Writes the Instructions key to the saved preferences on every visit to this screen.
        PlayerPrefs.SetInt("Instructions", 1);
    }

    public virtual void Start()
    {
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
                    // Speed is 15 times the remaining distance, held between 100 and 2500 units
                    // per second, so the panel moves fast at first and slows near the end. From y
                    // 1364 the 20460 is capped to 2500, at y 100 it is 1500, and below about y 6.7
                    // the floor of 100 keeps it from stalling.
                    float speed = Mathf.Abs(content.transform.localPosition.y - target);
                    speed *= 15f;
                    if (!(speed <= 2500f)) speed = 2500f;
                    if (!(speed >= 100f)) speed = 100f;
                    float dy = content.transform.localPosition.y - speed * Time.deltaTime;
                    // Overshooting the target snaps to exactly 0 and sets entered, so this block
                    // and the EnableInput call below run only once.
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
                    // For y between -1364 and 0 this equals -y, so speed is 15 times the distance
                    // already travelled. It starts at the 100 floor and hits the 2500 cap once the
                    // panel is about 167 units down, the reverse of the slide-in.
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
        // Clicks count only after the slide-in and only once. Turning off every collider under
        // this object stops further clicks while the panel leaves.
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

    /// <summary>
    /// Any name other than BtnHome and BtnBack loads nothing.
    /// </summary>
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

    public virtual void Main()
    {
    }
}

using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Screen that slides its content in from above, shows two swipeable pages, and slides out again to
/// route to Title or MainMenu.
/// </summary>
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
        // Input stays off until the slide-in finishes, so no button can be pressed while the
        // content is still moving.
        SingleTouch.Instance().EnableInput(false);
        content = (GameObject)((Component)transform.Find("Content")).gameObject;
        {
            // Content starts 1364 units above its rest position; AnimateEnter brings it down to 0
            // and AnimateExit carries it on down to -1364.
            int num = 1364;
            Vector3 vector = content.transform.localPosition;
            float num2;
            vector.y = (num2 = num);
            Vector3 vector2;
            content.transform.localPosition = (vector2 = vector);
        }
        UIScrollPane uIScrollPane = (UIScrollPane)(object)GameObject.Find("ScrollPane").GetComponent(typeof(UIScrollPane));
        GameObject[] views = new GameObject[]
        {
            (GameObject)((Component)uIScrollPane.transform.Find("1")).gameObject,
            (GameObject)((Component)uIScrollPane.transform.Find("2")).gameObject
        };
        uIScrollPane.InitIncremental(Camera.main, UIScrollPane.Axis.Horizontal, 1, views);
        // Records that the instructions have been shown at least once.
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
                // Entry animation stops once a button has been chosen, so exit and entry never
                // move the content in the same frame.
                if (selected.Length == 0)
                {
                    float num = 0f;
                    float num2 = Mathf.Abs(content.transform.localPosition.y - num);
                    // Speed is proportional to the remaining distance, clamped to 100..2500 units
                    // per second; at 1364 away that is 20460, clamped to 2500, giving an ease-out
                    // that still finishes.
                    num2 *= 15f;
                    if (!(num2 <= 2500f)) num2 = 2500f;
                    if (!(num2 >= 100f)) num2 = 100f;
                    float num4 = content.transform.localPosition.y - num2 * Time.deltaTime;
                    // Snaps exactly to the target instead of overshooting on a long frame.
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
                    // Distance already travelled from the rest position, so the exit starts slow
                    // and speeds up: at y 0 it is 0, clamped to 100.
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

    public virtual void OnClick(string target)
    {
        if (entered)
        {
            checked
            {
                // Only the first click counts; later clicks are ignored until the scene changes.
                if (selected.Length == 0)
                {
                    selected = target;
                    // Disabling every collider blocks further taps during the exit animation.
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
        // Any other target leaves the screen where it is after the exit animation.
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

    public virtual void Main()
    {
    }
}

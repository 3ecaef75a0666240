using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Hub screen routing each button to its scene after the slide-out animation.
/// </summary>
[Serializable]
public class MainMenu : MonoBehaviour
{
    private GameObject content;

    private string selected;

    private bool entered;

    private bool exited;

    public MainMenu()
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
        // With several levels, any earlier level choice is cleared so the player has to pick
        // again.
        if (Extensions.get_length((System.Array)(object)Levels.Instance().levels) > 1)
        {
            Levels.Instance().Select(string.Empty);
        }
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

    public virtual void OnClick(string target)
    {
        if (entered)
        {
            checked
            {
                if (selected.Length == 0)
                {
                    if (target == "BtnPlay")
                    {
                        // Play is refused until a control scheme has been saved; a popup asks for
                        // one first.
                        string @string = PlayerPrefs.GetString("ControlScheme");
                        if (string.IsNullOrEmpty(@string) || @string.Length == 0)
                        {
                            Sound.Instance().sfxClickButton.Play();
                            Popups.Instance().Open("Popups/PopupDefaultControlScheme");
                            return;
                        }
                        // With several levels and none chosen, a level picker opens instead of
                        // starting.
                        if (Extensions.get_length((System.Array)(object)Levels.Instance().levels) > 1 && Levels.Instance().selected == null)
                        {
                            Popups.Instance().Open("Popups/PopupSelectLevel");
                            return;
                        }
                    }
                    selected = target;
                    Component[] componentsInChildren = gameObject.GetComponentsInChildren(typeof(Collider));
                    for (int i = 0; i < componentsInChildren.Length; i++)
                    {
                        ((Collider)componentsInChildren[i]).enabled = false;
                    }
                    // Skips the click sound when several levels exist and one is chosen, which is
                    // always the case for Play once it gets this far.
                    if (Extensions.get_length((System.Array)(object)Levels.Instance().levels) > 1 && Levels.Instance().selected != null)
                    {
                        return;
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
        if (text2 == "BtnBack")
        {
            Scenes.Instance().LoadScene("Title");
            return;
        }
        if (text2 == "BtnInstructions")
        {
            Scenes.Instance().LoadScene("Instructions");
            return;
        }
        if (text2 == "BtnOptions")
        {
            Scenes.Instance().LoadScene("Options");
            return;
        }
        if (text2 == "BtnPlay")
        {
            // Play goes through the advert and hint screen, not straight into gameplay.
            Scenes.Instance().LoadScene("LoadingWebAdvertisement");
            return;
        }
        if (text2 == "BtnScores")
        {
            Scenes.Instance().LoadScene("TopScores");
            return;
        }
        if (text2 == "BtnShop")
        {
            Scenes.Instance().LoadScene("Shop");
            return;
        }
        if (!(text2 == "BtnTrophies"))
        {
            return;
        }
        Scenes.Instance().LoadScene("Trophies");
    }

    public virtual void Main()
    {
    }
}

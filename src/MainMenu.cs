/*
 * Drives the main menu. The Content panel starts at y 1364 with input off, slides down to 0 in
 * AnimateEnter and re-enables input. A click then slides it to -1364 in AnimateExit, and OnExit
 * loads the scene matching the clicked button. BtnPlay leads to LoadingWebAdvertisement, which in
 * turn loads gameplay. Before Play is accepted, OnClick checks that a control scheme has been
 * saved and, when there is more than one level, that one is chosen; otherwise it opens a popup.
 * The selected, entered and exited fields allow one click per visit.
 */
using System;
using UnityEngine;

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
        content = transform.Find("Content").gameObject;
        Vector3 pos = content.transform.localPosition;
        pos.y = 1364;
        content.transform.localPosition = pos;
    }

    public virtual void Start()
    {
        // With more than one level, Select is called with an empty name each time the menu opens.
        // OnClick later needs Levels.selected to be non-null before Play goes ahead.
        if (Levels.Instance().levels.Length > 1)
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
                    float target = 0f;
                    // Speed is 15 times the remaining distance, held between 100 and 2500, so the
                    // slide-in starts at the 2500 cap and eases down to 100 near y 0.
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
                    // For y in -1364..0 this equals -y, so the exit speeds up with distance
                    // travelled: 100 at the start, capped at 2500 past about y -167.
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
        // One click per visit, accepted only after the slide-in has finished.
        if (entered)
        {
            checked
            {
                if (selected.Length == 0)
                {
                    if (target == "BtnPlay")
                    {
                        string controlScheme = PlayerPrefs.GetString("ControlScheme");
                        // GetString returns an empty string when the key was never saved. The
                        // popup opens, with the click sound, and selected stays empty, so the menu
                        // stays clickable.
                        if (string.IsNullOrEmpty(controlScheme) || controlScheme.Length == 0)
                        {
                            Sound.Instance().sfxClickButton.Play();
                            Popups.Instance().Open("Popups/PopupDefaultControlScheme");
                            return;
                        }
                        // This popup opens without a click sound, and selected again stays empty.
                        if (Levels.Instance().levels.Length > 1 && Levels.Instance().selected == null)
                        {
                            Popups.Instance().Open("Popups/PopupSelectLevel");
                            return;
                        }
                    }
                    selected = target;
                    Component[] colliders = gameObject.GetComponentsInChildren(typeof(Collider));
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        ((Collider)colliders[i]).enabled = false;
                    }
                    // Whenever there are several levels and one is selected, the method returns
                    // here for any button, so no click sound plays. The colliders are already off
                    // and the exit still runs.
                    if (Levels.Instance().levels.Length > 1 && Levels.Instance().selected != null)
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
        if (selected == "BtnBack")
        {
            Scenes.Instance().LoadScene("Title");
            return;
        }
        if (selected == "BtnInstructions")
        {
            Scenes.Instance().LoadScene("Instructions");
            return;
        }
        if (selected == "BtnOptions")
        {
            Scenes.Instance().LoadScene("Options");
            return;
        }
        if (selected == "BtnPlay")
        {
            Scenes.Instance().LoadScene("LoadingWebAdvertisement");
            return;
        }
        if (selected == "BtnScores")
        {
            Scenes.Instance().LoadScene("TopScores");
            return;
        }
        if (selected == "BtnShop")
        {
            Scenes.Instance().LoadScene("Shop");
            return;
        }
        // Any name not matched above, including an empty one, loads nothing.
        if (selected != "BtnTrophies")
        {
            return;
        }
        Scenes.Instance().LoadScene("Trophies");
    }

    public virtual void Main()
    {
    }
}

/*
 * Makes one draggable volume knob on the options screen. The knob slides along local x within 216
 * units either side of where it starts. Pressing it records the offset to the touch point; then,
 * each frame while held, Drag follows the pointer, Bound keeps the knob on the track, and its
 * position becomes a 0 to 1 value. That value is applied through Sound and saved through
 * Options.SetVolume under the parent object's name. Options also calls Render at start to place
 * the knob from a saved volume.
 */
using System;
using UnityEngine;

[Serializable]
public class Options_Slider_Audio : MonoBehaviour
{
    private Options scene;

    private Vector3 touchPosition;

    private Vector3 startDistanceFromTouch;

    private Camera cam;

    private bool selected;

    private float max;

    private float min;

    private float distance;

    public virtual void Awake()
    {
        scene = (Options)GameObject.FindWithTag("Scene").GetComponent(typeof(Options));
        cam = Camera.main;
        float travel = 216f;
        max = transform.localPosition.x + travel;
        min = transform.localPosition.x - travel;
        // distance is always 432, the full track length.
        distance = Mathf.Abs(max - min);
    }

    public virtual void Update()
    {
        // With time scale 0 no drag updates run, though a press can still start one in
        // OnMouseDown.
        if (Time.timeScale != 0f)
        {
            OnDragStay();
        }
    }

    public virtual void OnMouseDown()
    {
        if (SingleTouch.Instance().GetInputEnabled())
        {
            checked
            {
                if (Input.touchCount <= 1)
                {
                    OnDragStart();
                }
            }
        }
    }

    private void OnDragStart()
    {
        selected = true;
        renderer.material.color = new Color(0.902f, 0.098f, 0.224f, 1f);
        Drag(true);
    }

    private void OnDragStay()
    {
        if (!selected)
        {
            return;
        }
        // Releasing the button or adding a second finger ends the drag.
        if (!Input.GetMouseButton(0) || Input.touchCount > 1)
        {
            OnDragStop();
            return;
        }
        Drag(false);
        Bound();
        // Example: a knob 108 units right of its start gives (108 + 216) / 432 = 0.75.
        float value = (gameObject.transform.localPosition.x - min) / distance;
        Render(value);
        scene.SetVolume(transform.parent.gameObject.name, value);
    }

    private void OnDragStop()
    {
        selected = false;
        renderer.material.color = new Color(1f, 1f, 1f, 1f);
    }

    private void Drag(bool calibrate)
    {
        Vector3 forward = Vector3.forward;
        // The pointer ray is cast onto a plane facing z through the knob; if it misses, the knob
        // does not move. Only the world x position changes.
        Plane plane = new Plane(forward, transform.position);
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        float distance = 0f;
        if (!plane.Raycast(ray, out distance))
        {
            return;
        }
        Vector3 point = ray.GetPoint(distance);
        if (calibrate)
        {
            // Keeping the knob-to-touch offset stops the knob jumping to the touch point when
            // grabbed.
            startDistanceFromTouch = transform.position - point;
        }
        Vector3 position = transform.position;
        position.x = (point + startDistanceFromTouch).x;
        transform.position = position;
    }

    private void Bound()
    {
        bool clamped = false;
        if (!(transform.localPosition.x >= min))
        {
            Vector3 localPosition = transform.localPosition;
            localPosition.x = min;
            transform.localPosition = localPosition;
            clamped = true;
        }
        if (!(transform.localPosition.x <= max))
        {
            Vector3 localPosition = transform.localPosition;
            localPosition.x = max;
            transform.localPosition = localPosition;
            clamped = true;
        }
        Vector3 trackPosition = transform.localPosition;
        trackPosition.y = 0;
        transform.localPosition = trackPosition;
        // After clamping, the offset is re-measured from the clamped position. When the pointer
        // turns back, the knob then moves at once instead of waiting for the pointer to return to
        // the track end.
        if (clamped)
        {
            Drag(clamped);
        }
    }

    public virtual void Render(float value)
    {
        // Values are clamped to 0..1; 0 puts the knob at min, 0.5 back at its starting x, and 1 at
        // max.
        if (!(value <= 1f))
        {
            value = 1f;
        }
        if (!(value >= 0f))
        {
            value = 0f;
        }
        Vector3 localPosition = transform.localPosition;
        localPosition.x = min + value * distance;
        transform.localPosition = localPosition;
        GameObject parent = transform.parent.gameObject;
        Sound.Instance().SetVolume(parent.name, value);
    }

    public virtual void Main()
    {
    }
}

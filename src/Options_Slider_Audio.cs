using System;
using UnityEngine;

/// <summary>
/// Horizontal drag handle for one volume, its parent's name telling which; its x position maps to
/// 0..1.
/// </summary>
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
        scene = (Options)(object)GameObject.FindWithTag("Scene").GetComponent(typeof(Options));
        cam = Camera.main;
        // Travel is 216 units each side of the start position, 432 in all, so the handle must
        // start centred.
        float num = 216f;
        max = ((Component) this).transform.localPosition.x + num;
        min = ((Component) this).transform.localPosition.x - num;
        distance = Mathf.Abs(max - min);
    }

    public virtual void Update()
    {
        Options_Slider_Audio self_ = this;
        // Dragging is frozen while game time is paused.
        if (Time.timeScale != 0f)
        {
            self_.OnDragStay();
        }
    }

    public virtual void OnMouseDown()
    {
        Options_Slider_Audio self_ = this;
        if (SingleTouch.Instance().GetInputEnabled())
        {
            checked
            {
                // Multi-touch does not start a drag.
                if (Input.touchCount <= 1)
                {
                    self_.OnDragStart();
                }
            }
        }
    }

    private void OnDragStart()
    {
        Options_Slider_Audio self_ = this;
        selected = true;
        ((Component)this).renderer.material.color = new Color(0.902f, 0.098f, 0.224f, 1f);
        self_.Drag(true);
    }

    private void OnDragStay()
    {
        Options_Slider_Audio self_ = this;
        if (!selected)
        {
            return;
        }
        // Releasing or adding a second finger ends the drag.
        if (!Input.GetMouseButton(0) || Input.touchCount > 1)
        {
            self_.OnDragStop();
            return;
        }
        self_.Drag(false);
        self_.Bound();
        // Position maps linearly to volume: at min it is 0, at the start position 0.5, at max 1.
        float value = (gameObject.transform.localPosition.x - min) / distance;
        self_.Render(value);
        scene.SetVolume(((Component) transform.parent).gameObject.name, value);
    }

    private void OnDragStop()
    {
        selected = false;
        ((Component)this).renderer.material.color = new Color(1f, 1f, 1f, 1f);
    }

    private void Drag(bool calibrate)
    {
        Vector3 forward = Vector3.forward;
        Plane plane = new Plane(forward, ((Component) this).transform.position);
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        float distance = 0f;
        if (!plane.Raycast(ray, out distance))
        {
            return;
        }
        Vector3 point = ray.GetPoint(distance);
        if (calibrate)
        {
            // Keeps the offset between the finger and the handle so the handle does not jump to
            // the touch point.
            startDistanceFromTouch = ((Component) transform).transform.position - point;
        }
        float num = (point + startDistanceFromTouch).x;
        Vector3 position = ((Component) transform).transform.position;
        float num2;
        position.x = (num2 = num);
        Vector3 position2;
        ((Component) transform).transform.position = (position2 = position);
    }

    private void Bound()
    {
        Options_Slider_Audio self_ = this;
        bool flag = false;
        float x;
        if (!(((Component) transform).transform.localPosition.x >= min))
        {
            x = min;
            Vector3 localPosition = ((Component) transform).transform.localPosition;
            float x2;
            localPosition.x = (x2 = x);
            Vector3 localPosition2;
            ((Component) transform).transform.localPosition = (localPosition2 = localPosition);
            flag = true;
        }
        float x3;
        if (!(((Component) transform).transform.localPosition.x <= max))
        {
            x3 = max;
            Vector3 localPosition3 = ((Component) transform).transform.localPosition;
            float x4;
            localPosition3.x = (x4 = x3);
            Vector3 localPosition4;
            ((Component) transform).transform.localPosition = (localPosition4 = localPosition3);
            flag = true;
        }
        int num = 0;
        Vector3 localPosition5 = ((Component) transform).transform.localPosition;
        float y;
        // Keeps the handle on its track whatever the drag did to y.
        localPosition5.y = (y = num);
        Vector3 localPosition6;
        ((Component) transform).transform.localPosition = (localPosition6 = localPosition5);
        // After clamping, the offset is recalibrated so dragging back moves the handle at once
        // instead of first covering the distance beyond the end.
        if (flag)
        {
            self_.Drag(flag);
        }
    }

    /// <summary>
    /// Clamps to 0..1, places the handle, and applies the volume by the parent's name; values
    /// outside are saved only through callers, not here.
    /// </summary>
    public virtual void Render(float value)
    {
        if (!(value <= 1f))
        {
            value = 1f;
        }
        if (!(value >= 0f))
        {
            value = 0f;
        }
        float num3 = (min + value * distance);
        Vector3 localPosition = ((Component) transform).transform.localPosition;
        float x;
        localPosition.x = (x = num3);
        Vector3 localPosition2;
        ((Component) transform).transform.localPosition = (localPosition2 = localPosition);
        GameObject parent = ((Component) transform.parent).gameObject;
        Sound.Instance().SetVolume(parent.name, value);
    }

    public virtual void Main()
    {
    }
}

/*
 * Turns a mouse drag into a value from 0 to 1. The handle follows the pointer between two screen
 * limits, the bar's x scale follows the value, and the value goes to the setValue callback. Start
 * and OnMouseDown derive the limits from the back bar's bounds. Update drags only between
 * OnMouseDown and OnMouseUp, and SetValue places the handle from code.
 */
using UnityEngine;

public class ScrollBar : BELNODORObject
{
    private bool dragging;
    private float distance;

    public GameObject Bar;
    public GameObject BarBack;

    /// <summary>
    /// Screen-pixel x limits, inset 6.5% from the left and 5.5% from the right of the back bar.
    /// </summary>
    private float min;
    private float max;
    private float baseScale;

    public SetValue setValue;

    void Start()
    {
        base.Start();
        Camera cam = Camera.main;

        Bounds b = BarBack.GetComponent<Renderer>().bounds;
        baseScale = Bar.transform.localScale.x;

        Vector3 v1 = cam.WorldToScreenPoint(new Vector3(b.min.x, b.max.y, 0));
        Vector3 v2 = cam.WorldToScreenPoint(new Vector3(b.max.x, b.min.y, 0f));

        min = v1.x + (v2.x - v1.x) * 0.065f;
        max = v2.x - (v2.x - v1.x) * 0.055f;
    }

    void OnMouseDown()
    {
        Camera cam = Camera.main;
        Bounds b = BarBack.GetComponent<Renderer>().bounds;
        Vector3 v1 = cam.WorldToScreenPoint(new Vector3(b.min.x, b.max.y, 0));
        Vector3 v2 = cam.WorldToScreenPoint(new Vector3(b.max.x, b.min.y, 0f));

        min = v1.x + (v2.x - v1.x) * 0.065f;
        max = v2.x - (v2.x - v1.x) * 0.055f;
        // Distance from the camera to the handle. Update uses it to turn the pointer back into a
        // world point at the handle's depth.
        distance = Vector3.Distance(transform.position, Camera.main.transform.position);
        dragging = true;
    }

    void OnMouseUp()
    {
        dragging = false;
    }

    /// <summary>
    /// Sets the position and bar fill from a value in 0..1. Its own min and max are in world units,
    /// so the screen pixels that Start and OnMouseDown keep for a drag are left as they are.
    /// </summary>
    public void SetValue(float value)
    {
        // Unlike a drag, this does not call setValue.
        Bar.transform.localScale = new Vector3(value * baseScale, 1f, 1f);

        Bounds b = BarBack.GetComponent<Renderer>().bounds;
        Vector3 v1 = new Vector3(b.min.x, b.max.y, 0);
        Vector3 v2 = new Vector3(b.max.x, b.min.y, 0f);

        float min = v1.x + (v2.x - v1.x) * 0.065f;
        float max = v2.x - (v2.x - v1.x) * 0.055f;

        transform.position = new Vector3(min + (max - min) * value, transform.position.y, transform.position.z);
    }

    void Update()
    {
        if (dragging)
        {
            Vector3 mousePos = Input.mousePosition;
            if (mousePos.x < min)
                mousePos.x = min;
            if (mousePos.x > max)
                mousePos.x = max;
            Ray ray = Camera.main.ScreenPointToRay(mousePos);
            Vector3 v3 = ray.GetPoint(distance);
            transform.position = new Vector3(v3.x, transform.position.y, transform.position.z);
            // val is 0 at min and 1 at max; the mouse x was clamped first, so val stays in that
            // range.
            float val = (mousePos.x - min) / (max - min);
            Vector3 scaleChange = new Vector3(val * baseScale, 1f, 1f);
            Bar.transform.localScale = scaleChange;
            if(setValue != null)
                setValue(val);
        }
    }
}

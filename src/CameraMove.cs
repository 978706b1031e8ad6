using UnityEngine;

/// <summary>
/// The camera rig: eases toward a target position a fraction of the way each frame.
/// </summary>
public class CameraMove : MonoBehaviour
{
    internal Vector3 gamePos;
    Vector3 target;
    float rate = 0.05f;
    bool moving;
    Camera cam;

    // The camera under the rig (or on it), found on first use unless the host sets it.
    public Camera MainCamer
    {
        get
        {
            for (int i = 0; cam == null && i < transform.childCount; i++)
                cam = transform.GetChild(i).GetComponent<Camera>();
            return cam ?? GetComponent<Camera>();
        }
        set { cam = value; }
    }

    public void SetLerp(Vector3 from, Vector3 to, float rate)
    {
        transform.position = from;
        target = to;
        this.rate = rate;
        moving = true;
    }

    public void SetGamePos()
    {
        target = gamePos;
        moving = true;
    }

    void Update()
    {
        if (!moving)
            return;
        transform.position = Vector3.Lerp(transform.position, target, rate);
        if (Vector3.Distance(transform.position, target) < 0.01f)
        {
            transform.position = target;
            moving = false;
        }
    }
}

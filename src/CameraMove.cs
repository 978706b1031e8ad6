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

    /// <summary>
    /// The camera under the rig, found on first use.
    /// </summary>
    public Camera MainCamera
    {
        get { return cam ?? (cam = transform.GetChild(0).GetComponent<Camera>()); }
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

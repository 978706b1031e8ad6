/*
 * Turns the object so its forward direction matches the main camera's. It runs on Start and can
 * also be run from the component's context menu.
 */
using UnityEngine;

public class Sprite2D : MonoBehaviour
{
    void Start()
    {
        LookToCamera();
    }

    [ContextMenu("朝向摄像机")]
    public void LookToCamera()
    {
        Vector3 forward = Camera.main.transform.forward;
        transform.forward = forward;
    }
}

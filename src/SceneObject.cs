using UnityEngine;

/// <summary>
/// A monster on the stage; id is given by BuildWorld and names it for its HeadInfo.
/// </summary>
public class SceneObject : MonoBehaviour
{
    public int id;
}

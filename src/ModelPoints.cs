using UnityEngine;

/// <summary>
/// Attachment points on a model: head, body, foot and eyes, set on the prefab.
/// </summary>
public class ModelPoints : MonoBehaviour
{
    public Transform head;
    public Transform body;
    public Transform foot;
    public Transform eyes;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

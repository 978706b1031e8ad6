using UnityEngine;

/// <summary>
/// The player's piece on the stage (prefab MOD_player); the camera is placed from its position.
/// </summary>
public class Player : MonoBehaviour
{
}

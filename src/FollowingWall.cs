using UnityEngine;

/// <summary>
/// The wall that keeps the player on screen.
/// </summary>
public class FollowingWall : MonoBehaviour
{
}

using UnityEngine;

/// <summary>
/// The ground of a force-moving level.
/// </summary>
public class MovingTerrain : MonoBehaviour
{
}

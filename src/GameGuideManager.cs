using UnityEngine;

/// <summary>
/// While the guide shows, the enemies wait.
/// </summary>
public class GameGuideManager : MonoBehaviour
{
	public static bool isGuiding;
}

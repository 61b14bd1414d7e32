using UnityEngine;

/// <summary>
/// The level's end.
/// </summary>
public class TerminalTrigger : MonoBehaviour
{
}

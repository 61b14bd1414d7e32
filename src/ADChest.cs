using UnityEngine;

/// <summary>
/// The chest an enemy drops when it carries one.
/// </summary>
public class ADChest : MonoBehaviour
{
	public void Play()
	{
		GetComponent<Animator>().SetTrigger("drop");
	}
}

/*
 * Keeps the attached GameObject alive across scene loads by flagging it in Awake.
 */
using UnityEngine;

public class DontDestroyOnLoadObject : MonoBehaviour {
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}

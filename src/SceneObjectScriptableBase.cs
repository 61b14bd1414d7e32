using UnityEngine;

/// <summary>
/// A scene object that reads its own arguments from its placeholder's name.
/// </summary>
public abstract class SceneObjectScriptableBase : MonoBehaviour
{
	public abstract void Build(string[] properties);
}

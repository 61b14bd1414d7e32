using UnityEngine;

/// <summary>
/// A scene object set up from its placeholder's name, "Prefab-distance-damage".
/// </summary>
public class SceneObjectBase : MonoBehaviour
{
	public SceneObjectData data = new SceneObjectData();

	public virtual void Build(string[] properties)
	{
		data.triggerEnterDistance = float.Parse(properties[0]);
		data.damage = int.Parse(properties[1]);
	}
}

[System.Serializable]
public class SceneObjectData
{
	public float triggerEnterDistance;
	public int damage;
}

using UnityEngine;

/// <summary>
/// The level's UI: the third target shows the best combo.
/// </summary>
public class MainGameUIManager : MonoBehaviour
{
	public static MainGameUIManager Instance;

	public string target3Text;

	void Awake()
	{
		Instance = this;
	}

	public void UpdateTatget3(int comboMax)
	{
		target3Text = "Combo x" + comboMax;
	}
}

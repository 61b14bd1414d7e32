using UnityEngine;

/// <summary>
/// The fighting stats of a player or an enemy.
/// </summary>
[System.Serializable]
public class GameData {
	public int attack;
	public int defense;
	public int hp;
	public int dodge;
	public int critical;
	public GameData_Type_Enum type;

	public GameData(int attack, int defense, int hp, int dodge, int critical, GameData_Type_Enum type) {
		this.attack = attack;
		this.defense = defense;
		this.hp = hp;
		this.dodge = dodge;
		this.critical = critical;
		this.type = type;
	}
}

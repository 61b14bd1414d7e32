/*
 * Enemy stat record passing its five values to GameData with the enemy tag.
 */
using UnityEngine;
[System.Serializable]

public class GameDataEnemy :GameData{
	public GameDataEnemy(int attack,int defense ,int hp,int dodge, int critical):base(attack,defense,hp,dodge,critical,GameData_Type_Enum.E_Enemy){

	}
}

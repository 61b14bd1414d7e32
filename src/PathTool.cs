/*
 * Maps resource and boss enum values to resource load paths.
 */
using UnityEngine;

public class PathTool
{
	/// <summary>
	/// 根据类型获得路径
	/// </summary>
	public static string GetPathByResType(Resource_Type_Enum type,string subPath = "")
	{
		// Unknown types log a message and return just subPath, because resPath stays empty.
		string resPath = "";
		switch (type)
		{
			case Resource_Type_Enum.E_EnemyDestoryEffect:
				resPath = "Prefabs/Enemy/Enemydeadeffect";
				break;
			case Resource_Type_Enum.E_Drop1:
				resPath = "Prefabs/Dropout/Drop1";
				break;
			case Resource_Type_Enum.E_Drop2:
				resPath = "Prefabs/Dropout/Drop2";
				break;
			case Resource_Type_Enum.E_Drop3:
				resPath = "Prefabs/Dropout/Drop3";
				break;
			case Resource_Type_Enum.E_Drop4:
				resPath = "Prefabs/Dropout/Drop4";
				break;
			case Resource_Type_Enum.E_Coin:
				resPath = "Prefabs/Dropout/Coin";
				break;
			case Resource_Type_Enum.E_UIEffect:
				resPath = "New/Effect/UI/";
				break;
			default:
				Debug.Log("GetPathByResType:" + type.ToString() + " is Null!");
				break;
		}
		// subPath is appended directly. Only the UI effect base ends in a slash, so subPath "Hit"
		// gives New/Effect/UI/Hit.
		return resPath + subPath;
	}
	public static string GetPathByBossType(Boss_Type_Enum bossType)
	{
		// Uses the enum's integer value, so a value of 2 gives New/Boss/Boss2.
		return "New/Boss/Boss" + (int)bossType;
	}
}

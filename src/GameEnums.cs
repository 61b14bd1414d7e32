/// <summary>
/// The game's enums, with the values their callers rely on.
/// </summary>
public enum Enemy_Type { enemy_type_none, enemy_type2 = 2, enemy_type9 = 9 }

public enum Enemy_AIR_AI { air_ai_idle, air_ai_target, air_ai_attack, air_ai_patrol, air_ai_speical }

public enum Enemy_GROUND_AI { enemy_walk_normal, enemy_walk_target }

/// <summary>Code flips the facing by negating the value, so left and right are opposites.</summary>
public enum Enemy_Direction { enemy_dir_left = -1, enemy_dir_right = 1 }

/// <summary>MapManager parses these from the numbers in enemy placeholder names.</summary>
public enum Enemy_Speical_AI
{
	Enemy_SpeicalAI_Normal = 0,
	Enemy_SpeicalAI_Trigger = 1,
	Enemy_SpeicalAI_InTheAir = 2,
	Enemy_SpeicalAI_Patrol1 = 3,
	Enemy_SpeicalAI_Patrol2 = 4,
}

public enum Enemy_Speical_AI_Type { Enemy_SpeicalAI_None = 0, Enemy_SpeicalAI_AIType1 = 1, Enemy_SpeicalAI_AIType2 = 2 }

public enum DAMAGE_TYPE_ENUM { damage_type_normal, damage_type_skill, damage_type_critical }

public enum FONT_TYPE_ENUM { font_type_playerNormalDamageNumber, font_type_playerSkillDamageNumber, font_type_playerCriticalDamageNumber }

public enum FONT_COLOR_ENUM { font_color_gray, font_color_orange, font_color_red, font_color_darkred, font_color_purple }

public enum Resource_Type_Enum { E_EnemyDestoryEffect, E_Drop1, E_Drop2, E_Drop3, E_Drop4, E_Coin, E_UIEffect }

/// <summary>The value is the number in the boss prefab's name.</summary>
public enum Boss_Type_Enum { Boss1 = 1 }

public enum GameData_Type_Enum { E_Enemy }

public enum Game_Type_Enum { Normal, ForceMoving, Vertical, VerticalBoss }

public enum PLAY_MODE_ENUM { Play_Mode_Normal, Play_Mode_EXPChallenge }

public enum ColumnType { INTEGER, REAL, TEXT }

public enum DataBaseName { dynamicdb, staticdb }

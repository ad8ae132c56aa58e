/// <summary>
/// Achievement keys, as passed to MA.CheckAchievement and held by each achievement row's aKey.
/// </summary>
public static class Achievements {
	/// <summary>
	/// Each goal has three tiers, at its first key, that key plus 10 and that key plus 18. For
	/// example, steps in one level use 0, 10 and 18, and the last group uses 7, 17 and 25, the same
	/// keys the play scene's rows use.
	/// </summary>
	public const int Take_100_Steps_at_1_Level_1st = 0;
	public const int Char_Fell_On_n_Level_1st = 1;
	public const int Reach_Distance_n_1st = 2;
	public const int Walked_Distance_n_Level_1st = 3;
	public const int Take_n_Steps_1st = 4;
	public const int n_Obstacles_Crossed_1st = 5;
	public const int n_Obstacles_On_1_Level_1st = 6;
	public const int Play_Days_n_Level_1st = 7;
	public const int Take_100_Steps_at_1_Level_2nd = 10;
	public const int Char_Fell_On_n_Level_2nd = 11;
	public const int Reach_Distance_n_2nd = 12;
	public const int Walked_Distance_n_Level_2nd = 13;
	public const int Take_n_Steps_2nd = 14;
	public const int n_Obstacles_Crossed_2nd = 15;
	public const int n_Obstacles_On_1_Level_2nd = 16;
	public const int Play_Days_n_Level_2nd = 17;
	public const int Take_100_Steps_at_1_Level_3rd = 18;
	public const int Char_Fell_On_n_Level_3rd = 19;
	public const int Reach_Distance_n_3rd = 20;
	public const int Walked_Distance_n_Level_3rd = 21;
	public const int Take_n_Steps_3rd = 22;
	public const int n_Obstacles_Crossed_3rd = 23;
	public const int n_Obstacles_On_1_Level_3rd = 24;
	public const int Play_Days_n_Level_3rd = 25;
	/// <summary>
	/// No constant here holds 8, 9 or 26 to 28, though the play scene builds rows with those keys.
	/// Keys 29 to 34 pair up as first and second tiers.
	/// </summary>
	public const int n_Sweet_Treats_1st = 29;
	public const int n_Sweet_Treats_2nd = 30;
	public const int Play_Days_Every_n_Level_1st = 31;
	public const int Play_Days_Every_n_Level_2nd = 32;
	public const int Break_Record_C_Times_1st = 33;
	public const int Break_Record_C_Times_2nd = 34;
}

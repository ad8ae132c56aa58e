using UnityEngine;

/// <summary>
/// This enumerator contains all the avaliable game modes. To add a new mode, type its name in the 
/// list.
/// </summary>
public enum GameMode
{
	/// <summary>
	/// New modes go at the end, because inspector-saved values hold the index.
	/// </summary>
	Adventure,
	FootBall,
}

/// <summary>
/// This enumerator contains all the avaliable game states to determines the behavior the game need 
/// to have at each state.
/// </summary>
public enum GameState
{
	/// <summary>
	/// Order matters for saved or compared enum values.
	/// </summary>
	Paused,//the game is paused
	Initialized,//ready for the game to begin 
	Playing,//in game
	LevelOver//results screen.
}

/// <summary>
/// This enumerator contains all the avaliable background sound states.
/// </summary>
public enum MusicState
{
	/// <summary>
	/// Setting the state drives the music behaviour.
	/// </summary>
	Playing,//trigger this to play music
	Paused,//trigger this to pause music
	Stopped// trigger this to stop music
}

/// <summary>
/// This enumerator contains all the avaliable obstacle kinds.
/// </summary>
public enum ObstacleKind
{
	/// <summary>
	/// Values are stored by index, so new kinds go at the end.
	/// </summary>
	Ball,
	Cone,
	ICS,
	Puddle,
	Lollipop,
	Balloons,
	Seesaw
}

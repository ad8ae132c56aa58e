/*
 * Holds the kind that GotBonus reads when the body passes it.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour {
	public ObstacleKind kind;
	
}

/*
 * Handles a leg hitting something. In Adventure, a ground hit faster than 2.5 while playing counts
 * as a step for the level and all-time achievements. In FootBall, it kicks the ball with an
 * impulse equal to the hit velocity at the first contact point.
 */
using UnityEngine;

public class Leg : MonoBehaviour {

	public GamePlay gamePlay;
	
	private void OnCollisionEnter2D (Collision2D coll) {
		if(MA.GameMode == GameMode.Adventure && coll.gameObject.name == "z_Ground") {
			if(coll.relativeVelocity.magnitude > 2.5f && MA.State == GameState.Playing) {
				MA.StepsTakenLevel++;
				MA.CheckAchievement(Achievements.Take_100_Steps_at_1_Level_1st, MA.StepsTakenLevel); // 0
				MA.CheckAchievement(Achievements.Take_100_Steps_at_1_Level_2nd, MA.StepsTakenLevel); // 10
				MA.CheckAchievement(Achievements.Take_100_Steps_at_1_Level_3rd, MA.StepsTakenLevel); // 18
				
				MA.StepsTakenAbs++;
				int val = MA.StepsTakenAbs;
				MA.CheckAchievement(Achievements.Take_n_Steps_1st, val); // 4
				MA.CheckAchievement(Achievements.Take_n_Steps_2nd, val); // 14
				MA.CheckAchievement(Achievements.Take_n_Steps_3rd, val); // 22
			}
		}
		if(MA.GameMode == GameMode.FootBall && coll.gameObject.name == "zzzzz_FootBall") {
			coll.rigidbody.AddForceAtPosition(coll.relativeVelocity * 1f, coll.contacts[0].point, ForceMode2D.Impulse);
		}
	}
}

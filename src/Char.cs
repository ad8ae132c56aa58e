/*
 * Makes a multi-legged body walk and fall. FixedUpdate pushes the body with force and twists the
 * forward and back leg pairs that ChangeLegs assigns, and Fall ends the level once the body's
 * local height drops below minYBeforeFall but stays above 0.3. After the fall, FixedUpdate keeps
 * twisting the lower legs until each settles in a set angle band. GamePlay then calls TurnStiff
 * every frame until the legs are straight, and TurnStiff calls back DoneAnimating. Nothing moves
 * until the first ChangeLegs call fills the role fields.
 */
using UnityEngine;

public class Char : MonoBehaviour {
	public GamePlay gamePlay;
	
	public Rigidbody2D legR, legL, legR1, legL1;
	/// <summary>
	/// Start turns off every collision among these colliders, both leg-to-leg and between colH and
	/// each leg collider, so the limbs never push on each other.
	/// </summary>
	public Collider2D colR, colR1, colL, colL1, colH;
	public Vector3 force;
	public float torque;
	public ForceMode2D mode;
	/// <summary>
	/// Role slots that point at the leg bodies. They stay null until the first ChangeLegs call, and
	/// FixedUpdate skips all movement while legFW is null.
	/// </summary>
	public Rigidbody2D legFW, legBW, legFW1, legBW1;
	public Transform markLegL, markLegR;
	/// <summary>
	/// stiffed makes the one-time physics reset in TurnStiff run once. completelyStiffed stops the
	/// easing once all legs are within 8 degrees of zero.
	/// </summary>
	private bool stiffed, completelyStiffed;
	/// <summary>
	/// Once a flag is set, that lower leg gets no more torque for the rest of the level-over phase.
	/// </summary>
	private bool paralyzeFW, paralyzeBW;
	private bool kicking;
    public float initMass = 2.5f;
    public float initDrag = 11f;
    public float initGScale = 0.01f;
	/// <summary>
	/// In walking, torqueFW.x scales the torque on legFW and torqueFW.y the torque on legFW1.
	/// torqueBW scales legBW and legBW1 in both walking and kicking.
	/// </summary>
	public Vector2 torqueFW = new Vector2(0.75f, 0f);
	public Vector2 torqueBW = new Vector2(-1f, 0.2f);
	public float minYBeforeFall = 1.3f;

	void Start () {
		Physics2D.IgnoreCollision(colR, colR1);
		Physics2D.IgnoreCollision(colL, colL1);
		Physics2D.IgnoreCollision(colR, colL);
		Physics2D.IgnoreCollision(colR, colL1);
		Physics2D.IgnoreCollision(colL, colR1);
		Physics2D.IgnoreCollision(colR1, colL1);
		Physics2D.IgnoreCollision(colH, colR);
		Physics2D.IgnoreCollision(colH, colR1);
		Physics2D.IgnoreCollision(colH, colL);
		Physics2D.IgnoreCollision(colH, colL1);
	}
	
	/// <summary>
	/// The first call made while the state is Initialized starts play. Each call swaps the roles:
	/// null gives left forward, left gives right forward, and right gives left forward again.
	/// FixedUpdate also calls it when the right mouse button is released.
	/// </summary>
	public void ChangeLegs () {
		if(MA.State == GameState.Initialized) {
			MA.ClearToast();
			MA.State = GameState.Playing;
			gamePlay.comMusic.Play();
			MA.SignalDestroyAdBanner = true;
		}
		if(legFW == null) {
			legFW = legL;
			legFW1 = legL1;
			legBW = legR;
			legBW1 = legR1;
		} else if(legFW == legR) {
			legFW = legL;
			legBW = legR;
			legFW1 = legL1;
			legBW1 = legR1;
		} else if(legFW == legL) {
			legFW = legR;
			legBW = legL;
			legFW1 = legR1;
			legBW1 = legL1;
		}
	}
	
	/// <summary>
	/// Gives the body mass 22, full gravity and no drag so it drops hard. The state is set to
	/// LevelOver before GamePlay.LevelOver runs.
	/// </summary>
	private void Fall () {
		animation.Play("Char_Panic", PlayMode.StopAll);
        rigidbody2D.mass = 22f;
        rigidbody2D.gravityScale = 1f;
        rigidbody2D.drag = 0f;
		MA.State = GameState.LevelOver;
		gamePlay.LevelOver();
		if(MA.GameMode == GameMode.Adventure) {
			MA.TrippedTimesAbs = MA.TrippedTimesAbs + 1;
			int val = MA.TrippedTimesAbs;
			MA.CheckAchievement(Achievements.Char_Fell_On_n_Level_1st, val);
			MA.CheckAchievement(Achievements.Char_Fell_On_n_Level_2nd, val);
			MA.CheckAchievement(Achievements.Char_Fell_On_n_Level_3rd, val);
		}
	}
	
	/// <summary>
	/// Returns the largest x among the body and the two leg markers, floored at 0. For example, x
	/// values of 3.2, 3.9 and 3.5 give 3.9, and all-negative values give 0.
	/// </summary>
	public float FindFurthestBodyPart () {
		float f = 0f;
		if(transform.position.x > f) {
			f = transform.position.x;
		}
		if(markLegL.position.x > f) {
			f = markLegL.position.x;
		}
		if(markLegR.position.x > f) {
			f = markLegR.position.x;
		}
		return f;
	}
	
	/// <summary>
	/// Called every frame while the fairy holds the body. The first call gives every body mass 5,
	/// gravity 1 and no drag, locks the leg rotation and resets the hinge limits. Later calls ease
	/// each leg's local angle toward zero by Time.deltaTime*8 of the gap; at 60 fps a 40 degree leg
	/// moves to about 34.7.
	/// </summary>
	public void TurnStiff () {
		if(!stiffed) {
            rigidbody2D.mass = legL1.mass = legL.mass = legR1.mass = legR.mass = 5f;
            rigidbody2D.gravityScale = legL1.gravityScale = legL.gravityScale = legR1.gravityScale = legR.gravityScale = 1f;
            rigidbody2D.drag = legL1.drag = legL.drag = legR1.drag = legR.drag = 0f;
            rigidbody2D.angularDrag = legL1.angularDrag = legL.angularDrag = legR1.angularDrag = legR.angularDrag = 0f;
			legR.fixedAngle = legR1.fixedAngle = legL.fixedAngle = legL1.fixedAngle = true;
			legR.GetComponent<HingeJoint2D>().limits = new JointAngleLimits2D();
			legR1.GetComponent<HingeJoint2D>().limits = new JointAngleLimits2D();
			legL.GetComponent<HingeJoint2D>().limits = new JointAngleLimits2D();
			legL1.GetComponent<HingeJoint2D>().limits = new JointAngleLimits2D();
			stiffed = true;
		}
		if(!completelyStiffed) {
			legR.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(legR.transform.localEulerAngles.z, 0f, Time.deltaTime * 8f));
			legR1.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(legR1.transform.localEulerAngles.z, 0f, Time.deltaTime * 8f));
			legL.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(legL.transform.localEulerAngles.z, 0f, Time.deltaTime * 8f));
			legL1.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(legL1.transform.localEulerAngles.z, 0f, Time.deltaTime * 8f));
			// localEulerAngles.z reads back in 0..360, so an angle just below zero, such as 355,
			// counts as near zero when it is above 352.
			if((legR.transform.localEulerAngles.z < 8f || legR.transform.localEulerAngles.z > 352f) && (legR1.transform.localEulerAngles.z < 8f || legR1.transform.localEulerAngles.z > 352f) && (legL.transform.localEulerAngles.z < 8f || legL.transform.localEulerAngles.z > 352f) && (legL1.transform.localEulerAngles.z < 8f || legL1.transform.localEulerAngles.z > 352f)) {
                // GamePlay made the body kinematic when the fairy picked it up, and this lets it
                // fall again before DoneAnimating fires once.
                rigidbody2D.isKinematic = false;
				completelyStiffed = true;
				gamePlay.DoneAnimating();
			}
		}
	}
	
	/// <summary>
	/// Each call schedules its own StopKicking 0.5 s later.
	/// </summary>
	public void Kick () {
		kicking = true;
		Invoke("StopKicking", 0.5f);
	}
	
	private void StopKicking () {
		kicking = false;
	}
	
	private void FixedUpdate () {
		if(Input.GetMouseButtonUp(1)) {
			ChangeLegs();
		}
		// Below minYBeforeFall but at or under 0.3, the body neither walks nor falls. For example,
		// with the default 1.3, a height of 1.0 falls and a height of 0.2 does nothing.
		if(MA.State == GameState.Initialized || MA.State == GameState.Playing) {
			if(legFW) {
				// A kick gives both forward legs the full torque factor of 1 instead of torqueFW.
				if(kicking) {
                    rigidbody2D.AddForce(force * Time.deltaTime);
					if(legFW) legFW.AddTorque(torque * Time.deltaTime * 1f, mode);
					if(legFW1) legFW1.AddTorque(torque * Time.deltaTime * 1f, mode);
					if(legBW) legBW.AddTorque(torque * Time.deltaTime * torqueBW.x, mode);
					if(legBW1) legBW1.AddTorque(torque * Time.deltaTime * torqueBW.y, mode);
				} else if(transform.localPosition.y > minYBeforeFall) {
                    rigidbody2D.AddForce(force * Time.deltaTime);
					if(legFW) legFW.AddTorque(torque * Time.deltaTime * torqueFW.x, mode);
					if(legFW1) legFW1.AddTorque(torque * Time.deltaTime * torqueFW.y, mode);
					if(legBW) legBW.AddTorque(torque * Time.deltaTime * torqueBW.x, mode);
					if(legBW1) legBW1.AddTorque(torque * Time.deltaTime * torqueBW.y, mode);
				} else if(transform.localPosition.y > 0.3f){
					Fall();	
				}
			}
		} else if(MA.State == GameState.LevelOver) {
			// Before the fairy grabs the body, each lower leg is twisted while its angle is under
			// 80 or between 100 and 260. At 90 or at 300 its paralyze flag is set for good; at 150
			// it keeps turning.
			if(gamePlay.fairyGotCharr == false) {
				if(legFW1 != null && paralyzeFW == false) {
					float rot = Mathf.Abs(legFW1.transform.localEulerAngles.z);
					if(rot < 80f || (rot > 100f && rot < 260f)) {
						legFW1.AddTorque(torque * Time.deltaTime * 1f, mode);
					} else {
						paralyzeFW = true;
					}
				}
				if(legBW1 != null && paralyzeBW == false) {
					float rot = Mathf.Abs(legBW1.transform.localEulerAngles.z);
					if(rot < 80f || (rot > 100f && rot < 260f)) {
						legBW1.AddTorque(torque * Time.deltaTime * 1f, mode);
					} else {
						paralyzeBW = true;
					}
				}
			}
		}
	}
}

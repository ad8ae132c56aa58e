/*
 * Runs one level in either mode. PlayInit resets physics, the camera, the mode objects and the
 * streak achievements. While playing, LateUpdate measures distance every 0.5 s, pays a bonus and
 * deploys the next obstacle when the body passes the current one, and scrolls the background. When
 * Char falls it calls LevelOver, which makes the shared material frictionless and bouncy. With a
 * bonus, the fairy then carries the body forward, one bonus point per fairyCarryDistance, and
 * drops it; Char.TurnStiff calls DoneAnimating, which ends the level through comOp. Scores and
 * counters live in MA fields shared across levels.
 */
using UnityEngine;
using System.Collections;

public class GamePlay : MonoBehaviour {
	public CommonAchievement comAchiev;
	public CommonLevelOver comLevelOver;
	public CommonMusic comMusic;
	public CommonOperator comOp;
	public Char charr;
	public Camera playCam;
	public PhysicsMaterial2D phys2DMat;
	public UILabel lbDisHighest;
	public Color[] bgColors;
	public GameObject[] objAdventures;
	public GameObject[] objFootBalls;
	public TweenPosition twButtReplay;
	public DistanceMark markLast;
	public DistanceMark markEarlier;
	public DistanceMark markCurrent;
	public DistanceMark markHighest;
	public Transform bg1, bg2;
	public Transform[] obstacles;
	public Animation animBonusFly;
	public Animation animBonusCurrent;
	public TextMesh lbBonusFly;
	public TextMesh lbBonusCurrent;
	public TweenTransform twTransPos;
	public TweenScale twTransScl;
	/// <summary>
	/// LevelOver sets the shared material's friction to 0, and PlayInit and ReStart put this value
	/// back.
	/// </summary>
	public float initFriction = 33f;
	/// <summary>
	/// Bonus points of this level. Each is added 2.5 s after its obstacle is passed, and one is
	/// spent for each fairy carry.
	/// </summary>
	public int bonus;
	public Transform bonusFairy;
	/// <summary>
	/// Index into obstacles; it stays -1 until the first DeployObstacle call.
	/// </summary>
	private int curObstacle = -1;
	/// <summary>
	/// Real time of the fall; the fairy waits 1 s after it.
	/// </summary>
	private float timeFall;
	public float fairyCarryDistance = 2f;
	private float nextCalculateDistance;
	private float distance;
	private bool hasProgress;
	public bool fairyGotCharr;
	/// <summary>
	/// The x the fairy must pass before it spends the next bonus point.
	/// </summary>
	private float nextFairyDrop;
	/// <summary>
	/// The two recorded flags make RecordProgress and RecordBreakThrough count once per GamePlay
	/// instance.
	/// </summary>
	private bool doneBonusAnimating, recordedHasProgress, recordedBreakThrough;
	/// <summary>
	/// Index of the rightmost background piece, which RepositionLandscape moves next.
	/// </summary>
	private int lastBG;
	public Transform bgParent;
	public Transform[] allBG;

	/// <summary>
	/// Awake and Start both call PlayInit. If MA.State then reads Initialized, the Start call only
	/// lays out the landscape again.
	/// </summary>
	void Awake () {
		PlayInit();
	}
	
	void Start () {
		PlayInit();
	}

	public void PlayInit () {
		if(MA.State != GameState.Initialized) {
            charr.rigidbody2D.mass = charr.initMass;
            charr.rigidbody2D.gravityScale = charr.initGScale;
            charr.rigidbody2D.drag = charr.initDrag;
			phys2DMat.friction = initFriction;
			phys2DMat.bounciness = 0f;
			Time.timeScale = 1f;
			if(MA.GameMode == GameMode.Adventure) {
				lbDisHighest.text = MA.disHighest.ToString();
				// Puts the camera 2 units ahead of the body, the same lead LateUpdate keeps.
				MT.VecPos(playCam.transform, 1, charr.transform.localPosition.x + 2f);
				DisplayDistanceMarks();
				// All obstacles are hidden so that DeployObstacle shows just the next one.
				for(int i = 0; i < obstacles.Length; i++) {
					obstacles[i].gameObject.SetActive(false);
				}
				DeployObstacle();
				MA.LevelPlayedAbs = MA.LevelPlayedAbs + 1;
				MA.Toast(ToastType.Normal, 3f, MT.IntToOrder(MA.LevelPlayedAbs, true) + " journey of Mommy Long Legs");
				
				MA.CheckAchievement(Achievements.Walked_Distance_n_Level_1st, MA.TimesWalkedDistanceA); // 3
				MA.CheckAchievement(Achievements.Walked_Distance_n_Level_2nd, MA.TimesWalkedDistanceB); // 13
				MA.CheckAchievement(Achievements.Walked_Distance_n_Level_3rd, MA.TimesWalkedDistanceC); // 21
				
				// record play days
				if(MA.PlayDays < 10 && MA.Today != MA.Lastday && string.IsNullOrEmpty(MA.Today) == false) {
					MA.PlayDays++;
					MA.Lastday = MA.Today;
				}
				
				MA.CheckAchievement(Achievements.Play_Days_n_Level_1st, MA.PlayDays); // 7
				MA.CheckAchievement(Achievements.Play_Days_n_Level_2nd, MA.PlayDays); // 17
				MA.CheckAchievement(Achievements.Play_Days_n_Level_3rd, MA.PlayDays); // 25
				playCam.orthographicSize = 4f;
				playCam.backgroundColor = bgColors[0];
				playCam.transform.localPosition = new Vector3(2f, 1f, -10f);
				for(int i = 0; i < objAdventures.Length; i++) {
					objAdventures[i].SetActive(true);
				}
				for (int i = 0; i < objFootBalls.Length; i++) {
					objFootBalls[i].SetActive(false);
				}
			} else if(MA.GameMode == GameMode.FootBall) {
				MA.Toast(ToastType.Normal, 3f, "Shoot the ball in to the goal");
				lbDisHighest.gameObject.SetActive(false);
				playCam.orthographicSize = 5f;
				playCam.backgroundColor = bgColors[1];
				playCam.transform.localPosition = new Vector3(6f, 1f, -10f);
				for(int i = 0; i < objAdventures.Length; i++) {
					objAdventures[i].SetActive(false);
				}
				for (int i = 0; i < objFootBalls.Length; i++) {
					objFootBalls[i].SetActive(true);
				}
			}
			// Set after setup; ChangeLegs waits for this state before it switches to Playing.
			MA.State = GameState.Initialized;
			comMusic.Play();
			MA.SignalCreateAdBanner = true;
			MA.SignalRequestAdInter = true;
			MA.SignalShowAdInter = true;
			// Reads the breakthrough flag that the previous level's DisplayDistanceMarks set.
			RecordBreakThrough();
		}
		RepositionLandscape(true);
	}
	
	/// <summary>
	/// Rounds the furthest body x through MT.ShorterFloat, shows it as the score and lets the
	/// background advance.
	/// </summary>
	private void CalculateDistance () {
		distance = MT.ShorterFloat(charr.FindFurthestBodyPart());
		comOp.lbCurScore.text = distance.ToString();
		RepositionLandscape(false);		
	}
	
	/// <summary>
	/// Shifts the history so that earlier takes last and last takes the current distance. Each
	/// streak rises on reaching its threshold and resets otherwise; 85 raises A and B and zeroes C.
	/// </summary>
	public void ReStart () {
		MA.disEarlier = MA.disLast;
		MA.disLast = distance;
		if(MA.GameMode == GameMode.Adventure) {
			if(distance >= 30f) {
				MA.TimesWalkedDistanceA++; // 3
			} else {
				MA.TimesWalkedDistanceA = 0;
			}
			if(distance >= 80f) {
				MA.TimesWalkedDistanceB++; // 13
			} else {
				MA.TimesWalkedDistanceB = 0;
			}
			if(distance >= 100f) {
				MA.TimesWalkedDistanceC++; // 21
			} else {
				MA.TimesWalkedDistanceC = 0;
			}
		}
		phys2DMat.friction = initFriction;
		phys2DMat.bounciness = 0f;
	}
	
	public void PlayFootBall () {
		int chievGotten = comAchiev.AchievementsGotten;
		// Football opens at 5 achievements, or in the editor; with 3 achievements the prompt asks
		// for 2 more.
		if(chievGotten >= 5 || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			MA.GameMode = GameMode.FootBall;
			comOp.RestartLevel();
		} else {
			MA.CurPrompt = new APrompt("Need " + (5 - chievGotten) + " Achievements more", "to unlock Secret Game");
		}
	}
	
	public void PlayAdventure () {
		MA.GameMode = GameMode.Adventure;
		comOp.RestartLevel();
	}
	
	public void LevelOver () {
		// The bounciness and zero friction apply to everything that uses this material after the
		// fall.
		phys2DMat.friction = 0f;
		phys2DMat.bounciness = 1f;
		twButtReplay.ResetToBeginning();
		twButtReplay.PlayForward();
		if(MA.GameMode == GameMode.Adventure) {
			timeFall = Time.realtimeSinceStartup;
			// Unparenting lets the fairy move freely in world space while it carries the body.
			bonusFairy.parent = null;
			animBonusCurrent.PlayQueued("BonusFairy", QueueMode.PlayNow);
			DisplayDistanceMarks();
			comOp.Score(MT.DistanceToScore(distance));
			// With no bonus the level ends now. Otherwise only the state changes, and
			// DoneAnimating ends it after the fairy carries the body.
			if(bonus == 0) {
				comOp.LevelOver();
			} else {
				MA.State = GameState.LevelOver;
			}
			if(hasProgress == true || MA.NewHighScoreAnim == true) {
				charr.animation.PlayQueued("Char_Pleased", QueueMode.PlayNow, PlayMode.StopAll);
			}
		} else if(MA.GameMode == GameMode.FootBall) {
			comOp.LevelOver();
		}
	}
	
	/// <summary>
	/// At level over, a distance of at least the record replaces it and hides the current mark,
	/// whose value the highest mark then shows. Beating the last distance flags progress. Before
	/// that, the history marks are shown and progress is recorded. LateUpdate calls this every
	/// second after the fall.
	/// </summary>
	private void DisplayDistanceMarks () {
		if(MA.State == GameState.LevelOver) {
			if(distance >= MA.disHighest) {
				MA.disHighest = distance;
				MA.NewHighScoreMusic = true;
				markCurrent.gameObject.SetActive(false);
				MA.LastTimeHasBreakThrough = true;
			} else {
				markCurrent.gameObject.SetActive(true);
			}
			if(distance > MA.disLast) {
				hasProgress = true;
				MA.NewHighScoreAnim = true;
				MA.NewHighScoreMusic = false;
			}
		} else {
			markCurrent.gameObject.SetActive(false);
			markLast.gameObject.SetActive(true);
			markEarlier.gameObject.SetActive(true);
			markHighest.gameObject.SetActive(true);
			RecordProgress(MA.disLast > MA.disEarlier);
		}
		// Turned on again on every call because DisplayMark hides marks of 0.1 or less.
		markEarlier.gameObject.SetActive(true);
		markHighest.gameObject.SetActive(true);
		markLast.DisplayMark(MA.disLast);
		markEarlier.DisplayMark(MA.disEarlier);
		markCurrent.DisplayMark(distance);
		markHighest.DisplayMark(MA.disHighest);
	}
	
	/// <summary>
	/// Hides the obstacle before the current one, then moves to the next index and wraps. With 3
	/// obstacles: 1 hides 0 and goes to 2, 2 hides 1 and goes to 0, and 0 hides nothing and goes to
	/// 1.
	/// </summary>
	private void DeployObstacle () {
		if(curObstacle > 0) {
			obstacles[curObstacle - 1].gameObject.SetActive(false);
		}
		if(curObstacle < obstacles.Length - 1) {
			curObstacle++;
		} else {
			curObstacle = 0;
		}
		// World x of a point 30% of the screen width past the right edge, just out of view.
		float posx = playCam.ScreenToWorldPoint(new Vector3(Screen.width * 1.3f, 0f, playCam.nearClipPlane)).x;
		MT.VecPosAbs(obstacles[curObstacle], 1, posx);
		obstacles[curObstacle].localEulerAngles = Vector3.zero;
		obstacles[curObstacle].gameObject.SetActive(true);
	}
	
	/// <summary>
	/// The value is curObstacle+1, so the first obstacle in the array pays 1 and the third pays 3.
	/// DeployObstacle then moves curObstacle on, so the same pass is never paid twice.
	/// </summary>
	private void GotBonus (ObstacleKind obstacleKind) {
		MT.VecPosAbs(animBonusFly.transform, 1, charr.transform.position.x);
		// The flying label shows curObstacle+1, and BonusReceived adds that same number.
		lbBonusFly.text = "+" + (curObstacle + 1);
		twTransPos.transform.position = charr.transform.position;
		twTransPos.ResetToBeginning();
		twTransPos.PlayForward();
		twTransScl.ResetToBeginning();
		twTransScl.PlayForward();
		animBonusFly.PlayQueued("Bonus", QueueMode.PlayNow);
		charr.animation.PlayQueued("Char_Pleased", QueueMode.PlayNow); 
		charr.animation.PlayQueued("Char_Idle");
		StartCoroutine(BonusReceived(curObstacle + 1));
		DeployObstacle();
		MA.ObstaclesCrossedAbs++;
		int val = MA.ObstaclesCrossedAbs;
		MA.CheckAchievement(Achievements.n_Obstacles_Crossed_1st, val);
		MA.CheckAchievement(Achievements.n_Obstacles_Crossed_2nd, val);
		MA.CheckAchievement(Achievements.n_Obstacles_Crossed_3rd, val);
		MA.ObstaclesCrossedLevel++;
		MA.CheckAchievement(Achievements.n_Obstacles_On_1_Level_1st, MA.ObstaclesCrossedLevel);
		MA.CheckAchievement(Achievements.n_Obstacles_On_1_Level_2nd, MA.ObstaclesCrossedLevel);
		MA.CheckAchievement(Achievements.n_Obstacles_On_1_Level_3rd, MA.ObstaclesCrossedLevel);
		// Only the ICS and Lollipop kinds count as sweet treats.
		if(obstacleKind == ObstacleKind.ICS || obstacleKind == ObstacleKind.Lollipop) {
			MA.SweetTreatsAbs++;
			MA.CheckAchievement(Achievements.n_Sweet_Treats_1st, MA.SweetTreatsAbs);
			MA.CheckAchievement(Achievements.n_Sweet_Treats_2nd, MA.SweetTreatsAbs);
		}
	}
	
	/// <summary>
	/// The bonus is added after 2.5 s: the number that flew, handed in before DeployObstacle
	/// advances curObstacle.
	/// </summary>
	private IEnumerator BonusReceived (int received) {
		yield return new WaitForSeconds(2.5f);
		// add score to player
		bonus += received;
		lbBonusCurrent.text = "+" + bonus;
		// If the level ended during the 2.5 s wait, the label is only set to full scale instead of
		// playing its animation.
		if(MA.State != GameState.LevelOver) {
			animBonusCurrent.PlayQueued("BonusReceived", QueueMode.PlayNow);
		} else {
			animBonusCurrent.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		CalculateDistance();
	}
	
	/// <summary>
	/// Works in Adventure only. After the fall, it refreshes the distance and marks each second and
	/// runs the fairy sequence every frame. While playing, it keeps the camera 2 units ahead and
	/// every 0.5 s checks distance, the obstacle pass and the distance achievements.
	/// </summary>
	private void LateUpdate () {
		if(MA.GameMode == GameMode.Adventure) {
			if(MA.State == GameState.LevelOver) {
				if(Time.realtimeSinceStartup > nextCalculateDistance) {
					CalculateDistance();
					DisplayDistanceMarks();
					nextCalculateDistance = Time.realtimeSinceStartup + 1f;
				} 
				LevelOverBonusAnimating();
			} else if(MA.State == GameState.Playing) {
				MT.VecLerp(playCam.transform, 1, charr.transform.localPosition.x + 2f);
				if(Time.realtimeSinceStartup > nextCalculateDistance) {
					CalculateDistance();
					nextCalculateDistance = Time.realtimeSinceStartup + 0.5f;
					if(curObstacle >= 0) {
						// The body must be 0.3 past the obstacle's x to count as crossing it.
						if(charr.transform.position.x - 0.3f > obstacles[curObstacle].position.x) {
							GotBonus(obstacles[curObstacle].GetComponent<Obstacle>().kind);
						}
					}
					if(distance > 30f) {
						MA.CheckAchievement(Achievements.Reach_Distance_n_1st, distance); // 2
					}
					if(distance > 80f) {
						MA.CheckAchievement(Achievements.Reach_Distance_n_2nd, distance); // 12
					}
					if(distance > 160f) {
						MA.CheckAchievement(Achievements.Reach_Distance_n_3rd, distance); // 20
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Starts 1 s after the fall. The fairy closes in on a point 0.4 left of and 0.8 above the body
	/// until it is within 1 unit, then picks the body up. It rises to y 2.5 and moves right; each
	/// time it passes the drop x, it spends one bonus point and sets the next drop. For example,
	/// distance 40, a carry of 2 and a bonus of 3 give drops near 42, 44 and 46. At bonus 0 the
	/// body is released and TurnStiff runs each frame.
	/// </summary>
	private void LevelOverBonusAnimating () {
		if(doneBonusAnimating == false) {
			if(Time.realtimeSinceStartup > timeFall + 1f) {
				if(bonus > 0) {
					if(fairyGotCharr == false) {
						if(Vector3.Distance(bonusFairy.position, charr.transform.position) > 1f) {
							bonusFairy.position = new Vector3(Mathf.Lerp(bonusFairy.position.x, charr.transform.position.x - 0.4f, Time.deltaTime * 2f), Mathf.Lerp(bonusFairy.position.y, charr.transform.position.y + 0.8f, Time.deltaTime * 2f), 0f);
						} else {
							charr.transform.parent = bonusFairy;
							charr.rigidbody2D.isKinematic = true;
							fairyGotCharr = true;
							nextFairyDrop = distance + fairyCarryDistance;
						}
					} else if(fairyGotCharr == true) {
						MT.VecLerp(playCam.transform, 1, bonusFairy.localPosition.x + 2f);
						if(bonusFairy.position.x < nextFairyDrop) {
							if(bonusFairy.position.y < 2.5f) {
								bonusFairy.Translate(Vector3.up * Time.deltaTime * 3f);
							}
							// Vector3.left times -2 moves the fairy right at 2 units per second.
							bonusFairy.Translate(Vector3.left * Time.deltaTime * -2f);
						} else {
							bonus = bonus - 1;
							lbBonusCurrent.text = "+" + bonus;
							CalculateDistance();
							nextFairyDrop = distance + fairyCarryDistance;
							charr.animation.PlayQueued("Char_Pleased", QueueMode.PlayNow); 
						}
					}
				} else if(bonus == 0 && fairyGotCharr == true) {
					charr.transform.parent = null;
					charr.TurnStiff();
				}
			}
		} else if(doneBonusAnimating == true) {
			bonusFairy.Translate(Vector3.up * Time.deltaTime * 2f);
		}
	}
	
	/// <summary>
	/// Char.TurnStiff calls this once the legs are straight; after it the fairy only floats upward.
	/// </summary>
	public void DoneAnimating () {
		doneBonusAnimating = true;
		DisplayDistanceMarks();
		comOp.LevelOver();
	}
	
	/// <summary>
	/// Adds one to the streak when the last run beat the one before it, and zeroes it otherwise.
	/// </summary>
	private void RecordProgress (bool doHasProgress) {
		if(recordedHasProgress == false) {
			if(doHasProgress == true) {
				MA.HasProgressCount = MA.HasProgressCount + 1;
			} else {
				MA.HasProgressCount = 0;
			}
			MA.CheckAchievement(Achievements.Play_Days_Every_n_Level_1st, MA.HasProgressCount); // 31
			MA.CheckAchievement(Achievements.Play_Days_Every_n_Level_2nd, MA.HasProgressCount); // 32
			recordedHasProgress = true;
		}
	}
	
	/// <summary>
	/// Spends the breakthrough flag so that the next level counts only a new record.
	/// </summary>
	private void RecordBreakThrough () {
		if(recordedBreakThrough == false) {
			if(MA.LastTimeHasBreakThrough == true) {
				MA.HasBreakThroughCount = MA.HasBreakThroughCount + 1;
			} else {
				MA.HasBreakThroughCount = 0;
			}
			MA.CheckAchievement(Achievements.Break_Record_C_Times_1st, MA.HasBreakThroughCount); // 33
			MA.CheckAchievement(Achievements.Break_Record_C_Times_2nd, MA.HasBreakThroughCount); // 34
			recordedBreakThrough = true;
			MA.LastTimeHasBreakThrough = false;
		}
	}
	
	/// <summary>
	/// On init, bgParent goes to the top of a point half a screen left of the view. The pieces are
	/// laid edge to edge at random scales from 0.5 to 2, each scale*2.55 wide; scales 1 and 0.5 put
	/// them at 0 and 2.55. Later calls move one piece, the next in the ring, past the last whenever
	/// the last piece's screen x falls under two screen widths.
	/// </summary>
	private void RepositionLandscape (bool fromInit) {
		if(fromInit == true) {
			Vector3 wp = playCam.ScreenToWorldPoint(new Vector3(Screen.width * -0.5f, Screen.height, 0f));
			MT.VecPosAbs(bgParent, 1, wp.x);
			MT.VecPosAbs(bgParent, 2, wp.y);
			float nextX = 0f;
			for(int i = 0; i < allBG.Length; i++) {
				float scale = UnityEngine.Random.Range(0.5f, 2f);
				allBG[i].localScale = new Vector3(scale, scale, 1f);
				MT.VecPos(allBG[i], 1, nextX);
				nextX = nextX + (allBG[i].localScale.x * 2.55f);
				lastBG = i;
			}
		} else {
			if(playCam.WorldToScreenPoint(allBG[lastBG].position).x < Screen.width * 2) {
				int i = lastBG;
				if(i < allBG.Length - 1) {
					i++;
				} else {
					i = 0;
				}
				MT.VecPosAbs(allBG[i].transform, 1, allBG[lastBG].position.x + (allBG[lastBG].localScale.x * 2.55f));
				lastBG = i;
			}
		}
	}
	
	/// <summary>
	/// Switches the mode object sets as PlayInit does, then turns comOp.comGui.generalToggle on.
	/// </summary>
	public void GameModeObjDisabling () {
		if(MA.GameMode == GameMode.Adventure) {
			for(int i = 0; i < objAdventures.Length; i++) {
				objAdventures[i].SetActive(true);
			}
			for (int i = 0; i < objFootBalls.Length; i++) {
				objFootBalls[i].SetActive(false);
			}
		} else if(MA.GameMode == GameMode.FootBall) {
			for(int i = 0; i < objAdventures.Length; i++) {
				objAdventures[i].SetActive(false);
			}
			for (int i = 0; i < objFootBalls.Length; i++) {
				objFootBalls[i].SetActive(true);
			}
		}
		comOp.comGui.generalToggle.value = true;
	}
}

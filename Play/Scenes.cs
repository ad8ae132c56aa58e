// The game's two scenes, built in code with the values the scene files' inspector would hold.
// Art is not here: sprites and textures are blank, clips and animations are named placeholders.
using System.Linq;
using UnityEngine;
using Record = ITGS.Gaming.Scores.Record;

/// <summary>
/// Builds each scene from nothing by creating objects and setting the fields a saved scene would
/// hold. Host stores StartUp as scene 0 and Play as scene 1. The comments below on the toast and
/// the panels rely on the order in which objects are created.
/// </summary>
public static class Scenes
{
	// The physics material asset both scenes share.
	static readonly PhysicsMaterial2D material = new PhysicsMaterial2D();

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		// The parent is set before the position, so x and y are offsets from the parent. For
		// example, MarkLegL at (0, -0.5) sits half a unit below LegL1's origin. z is always 0.
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		// Each component gets its own new object, so the name given here names that object, and
		// Host's Find and look output use that name.
		return Obj(name, parent).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		var label = Add<UILabel>(name, parent);
		// Text defaults to empty, and Host's look skips labels with empty text, so a label nobody
		// fills never shows in its output.
		label.text = text;
		return label;
	}

	// Tweens wait until a script plays them.
	static T Tween<T>(GameObject go) where T : UITweener, new()
	{
		var tw = go.AddComponent<T>();
		// Disabling the tween stops its Update from moving it; UITweener.Play sets enabled back to
		// true.
		tw.enabled = false;
		return tw;
	}

	static MCGrid Grid(string name, GameObject parent, MCGrid.GridType type = MCGrid.GridType.Vertical)
	{
		// Every grid gets a 1000 by 600 widget; only the prompt's button row asks for Horizontal.
		var grid = Add<MCGrid>(name, parent);
		grid.type = type;
		var wg = grid.gameObject.AddComponent<UIWidget>();
		wg.width = 1000;
		wg.height = 600;
		return grid;
	}

	static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, int width = 200, int height = 80)
	{
		var go = Obj(name, parent);
		var wg = go.AddComponent<UIWidget>();
		wg.width = width;
		wg.height = height;
		// Host's click fires a button only while its collider is enabled or when it has none, so
		// this collider decides whether a click counts.
		go.AddComponent<Collider>();
		var button = go.AddComponent<UIButton>();
		// The method is named as a string and only looked up by Engine.Call at click time, so
		// renaming a script method unhooks its button without a compile error. A null target adds
		// no delegate, which is how toggles and the prompt's button prefab get built.
		if (target != null) button.onClick.Add(new EventDelegate(target, method));
		return go;
	}

	static MCButton MCButton(string name, GameObject parent, MonoBehaviour target, string method, string text = "")
	{
		var go = Button(name, parent, target, method);
		// The text sits on a child called Label, so in look a row's brag button reads
		// "UI/Achievement/Panel/Grid/00 Achievement/Brag0/Label: Brag".
		Label("Label", go, text);
		Add<UISprite>("bg", go);
		return go.AddComponent<MCButton>();
	}

	static GameObject Toggle(string name, GameObject parent, int group, string savedKey = null)
	{
		var go = Button(name, parent, null, null);
		// Group 0 is a plain on/off switch. Any other group behaves like radio buttons, because
		// Host's click sets a grouped toggle on rather than flipping it.
		go.AddComponent<UIToggle>().group = group;
		// The saved option stores the toggle's state under this key, here "sound" or "music".
		if (savedKey != null) go.AddComponent<UISavedOption>().keyName = savedKey;
		return go;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>Scene 0: the start-up object, kept across scenes, and its loading label and bar.</summary>
	public static void StartUp()
	{
		var go = Obj("CommonInit");
		go.tag = "CommonInit";
		var init = go.AddComponent<CommonInitialize>();
		var ads = go.AddComponent<CommonAds>();
		// The two scripts point at each other, so both references are set here on the same object.
		init.comAds = ads;
		ads.comInit = init;
		init.storeType = StoreType.GPlay;
		init.currentVersion = 1;
		init.phys2DMat = material;
		// The loading label and bar are made at the scene root, and the label starts with empty
		// text.
		init.loadinglabel = Label("Loading", null);
		init.loadingsprite = Add<UISprite>("LoadingBar");
	}

	// Achievement rows: key, name, description, goal, and how progress shows (none, count, percent).
	static readonly (int key, string name, string description, float goal, int progress)[] achievementRows = {
		(0, "Long Legs", "Take 100 steps in one level", 100, 1), (10, "Longer Legs", "Take 200 steps in one level", 200, 1),
		(18, "Longest Legs", "Take 300 steps in one level", 300, 1), (1, "Clumsy", "Fall 10 times", 10, 1),
		(11, "Clumsier", "Fall 50 times", 50, 1), (19, "Clumsiest", "Fall 100 times", 100, 1),
		(2, "Stroller", "Walk beyond 30", 30, 2), (12, "Hiker", "Walk beyond 80", 80, 2), (20, "Marathoner", "Walk beyond 160", 160, 2),
		(3, "Steady", "Walk 30 in 3 levels in a row", 3, 1), (13, "Steadier", "Walk 80 in 3 levels in a row", 3, 1),
		(21, "Steadiest", "Walk 100 in 3 levels in a row", 3, 1), (4, "Walker", "Take 500 steps", 500, 1),
		(14, "Trekker", "Take 2000 steps", 2000, 1), (22, "Globetrotter", "Take 5000 steps", 5000, 1),
		(5, "Hurdler", "Cross 10 obstacles", 10, 1), (15, "Steeplechaser", "Cross 50 obstacles", 50, 1),
		(23, "Obstacle Master", "Cross 200 obstacles", 200, 1), (6, "Jumper", "Cross 3 obstacles in one level", 3, 1),
		(16, "High Jumper", "Cross 6 obstacles in one level", 6, 1), (24, "Pole Vaulter", "Cross 10 obstacles in one level", 10, 1),
		(7, "Regular", "Play on 3 days", 3, 1), (17, "Devoted", "Play on 7 days", 7, 1), (25, "Addicted", "Play on 10 days", 10, 1),
		(8, "Show-off", "Brag on Facebook", 1, 0), (9, "Challenger", "Challenge your friends", 1, 0),
		(26, "Striker", "Score a goal", 1, 0), (27, "Goal Getter", "Score 10 goals", 10, 1), (28, "Champion", "Score 50 goals", 50, 1),
		(29, "Sweet Tooth", "Pass 5 sweet treats", 5, 1), (30, "Sugar Rush", "Pass 20 sweet treats", 20, 1),
		(31, "Improving", "Beat your last distance 3 levels in a row", 3, 1), (32, "Rising Star", "Beat your last distance 5 levels in a row", 5, 1),
		(33, "Record Breaker", "Set a new record 2 levels in a row", 2, 1), (34, "Unstoppable", "Set a new record 4 levels in a row", 4, 1),
	};

	static CommonScoreItem ScoreRow(string name, GameObject parent)
	{
		// Used as a prefab: one row is built inside each list's grid, and its object becomes the
		// menus' gblPrefab or fbPrefab. dbRef starts as a new, empty Record.
		var row = Add<CommonScoreItem>(name, parent);
		var wg = row.gameObject.AddComponent<UIWidget>();
		wg.width = 600;
		wg.height = 60;
		row.gameObject.AddComponent<MCWidget>();
		row.lbScore = Label("Score", row.gameObject);
		row.lbName = Label("Name", row.gameObject);
		row.img = Add<UITexture>("Picture", row.gameObject);
		row.dbRef = new Record();
		return row;
	}

	/// <summary>Scene 1: the play scene.</summary>
	public static void Play()
	{
		// The panels hang under UI, while the camera, character, ball and goal sit at the scene
		// root.
		var ui = Obj("UI");
		// The toast takes this frame's request before the achievements can replace it.
		var toast = Add<MCToast>("Toast", ui);
		toast.wholeBG = toast.gameObject.AddComponent<UIWidget>();
		// Screen.height is read once at build time, so wholeBG does not follow a later resize.
		toast.wholeBG.height = Screen.height;
		toast.labelToast = Label("Label", toast.gameObject);
		// This position tween is added disabled, the same way Tween does it, but it is not kept in
		// any field here.
		toast.labelToast.gameObject.AddComponent<TweenPosition>().enabled = false;
		toast.bgToast = Add<UISprite>("Background", toast.labelToast.gameObject);
		toast.iconAchievement = Obj("AchievementIcon", toast.labelToast.gameObject);
		// The plain toast background is dark grey and the achievement one orange.
		toast.bgColor = new Color(0.2f, 0.2f, 0.2f);
		toast.bgColorAchievement = new Color(0.9f, 0.5f, 0.05f);

		// Panels whose own Start hides them come before CommonOperator, which opens the how-to.
		var howTo = Add<MCHowTo>("HowTo", ui);
		howTo.uiGr = Obj("Panel", howTo.gameObject);
		howTo.rootGrid = Grid("Grid", howTo.uiGr);
		howTo.lbMessage = Label("Message", howTo.uiGr);
		howTo.tw = Tween<TweenScale>(howTo.uiGr);
		Button("Next", howTo.uiGr, howTo, "NextHowTo");

		var prompt = Add<MCPrompt>("Prompt", ui);
		prompt.uiGr = Obj("Panel", prompt.gameObject);
		prompt.rootGrid = Grid("Grid", prompt.uiGr);
		prompt.lbMessage = Label("Message", prompt.uiGr);
		// The prompt's buttons go in a horizontal grid nested in its main grid. buttPrefab is one
		// MCButton with no click target, made inside that row.
		prompt.buttParent = Grid("Buttons", prompt.rootGrid.gameObject, MCGrid.GridType.Horizontal).gameObject;
		prompt.buttPrefab = MCButton("MCButton", prompt.buttParent, null, null).gameObject;
		prompt.tw = Tween<TweenScale>(prompt.uiGr);

		var levelOver = Add<CommonLevelOver>("LevelOver", ui);
		levelOver.uiGrGameOver = Obj("Panel", levelOver.gameObject);
		levelOver.rootGrid = Grid("Grid", levelOver.uiGrGameOver);
		levelOver.lbCurScore = Label("CurScore", levelOver.uiGrGameOver);
		levelOver.lbHighScoreList = Label("HighScores", levelOver.uiGrGameOver);
		levelOver.newHighScoreAnim = Add<Animation>("NewHighScore", levelOver.uiGrGameOver);
		levelOver.twGameOver = Tween<TweenScale>(levelOver.uiGrGameOver);

		var menus = Add<CommonMenus>("Menus", ui);
		var menu = menus.uiGrMenu = Obj("Panel", menus.gameObject);
		// panelMenus is a UIPanel on the same Panel object that uiGrMenu holds.
		menus.panelMenus = menu.AddComponent<UIPanel>();
		menus.twMenu = Tween<TweenScale>(menu);
		menus.buttHideMenu = Button("Resume", menu, menus, "HideMenu");
		var general = menus.generalTab = Obj("General", menu);
		// Music is an MCButton switched to Toggle type, and its UIToggle (group 0) and saved
		// option are added by hand. Sound is built by Toggle instead.
		var music = MCButton("Music", general, null, null);
		music.type = global::MCButton.ButtType.Toggle;
		Toggle("Sound", general, 0, "sound");
		music.gameObject.AddComponent<UIToggle>();
		music.gameObject.AddComponent<UISavedOption>().keyName = "music";
		// DisableAds starts as a bare object; its UIButton and DisableAd delegate are added
		// further down.
		menus.buttDisableAds = Obj("DisableAds", general);
		var device = Obj("Device", menu);
		menus.lbHighScoreList = Label("HighScoreList", device);
		menus.lbHighScore = Label("HighScore", device);
		var global = Obj("Global", menu);
		// Each list is a Scroll object holding a vertical Rows grid, and the prefab row is a child
		// of that grid.
		menus.gblParent = Grid("Rows", Obj("Scroll", global)).gameObject;
		menus.gblPrefab = ScoreRow("Row", menus.gblParent).gameObject;
		menus.lbGblRank = Label("Rank", global);
		menus.inputName = Add<UIInput>("NickName", global);
		var friends = Obj("Friends", menu);
		menus.fbParent = Grid("Rows", Obj("Scroll", friends)).gameObject;
		menus.fbPrefab = ScoreRow("Row", menus.fbParent).gameObject;
		var signedIn = Obj("SignedIn", friends);
		var signedOut = Obj("SignedOut", friends);
		// Each is a one-element array: objsFB holds the signed-in page and objNonFB the signed-out
		// one.
		menus.objsFB = new[] { signedIn };
		menus.objNonFB = new[] { signedOut };
		menus.lbFBNameA = Label("Label", Button("FBLogout", signedIn, menus, "FBlogOut"));
		menus.lbFBNameB = Label("Name", signedIn);
		// Each tab's toggle shows its page while it is on.
		UIToggle Tab(string name, GameObject page, string method)
		{
			// All four tabs share group 1, so a click always turns a tab on and never off.
			var tab = Toggle(name, menu, 1);
			var toggle = tab.GetComponent<UIToggle>();
			// The lambda captures this call's toggle and page, so each tab drives only its own
			// page.
			toggle.onChange.Add(new EventDelegate(() => page.SetActive(toggle.value)));
			// The named method is an extra click action. General passes null and only switches its
			// page.
			if (method != null) tab.GetComponent<UIButton>().onClick.Add(new EventDelegate(menus, method));
			return toggle;
		}
		// Only the General toggle is stored. otherTabs holds the other three pages, not their
		// toggles.
		menus.generalToggle = Tab("TabGeneral", general, null);
		Tab("TabDevice", device, "ShowTabDevice");
		Tab("TabGlobal", global, "ShowTabGlobal");
		Tab("TabFB", friends, "ShowTabFB");
		menus.otherTabs = new[] { device, global, friends };

		var achievement = Add<CommonAchievement>("Achievement", ui);
		var achievementPanel = Obj("Panel", achievement.gameObject);
		// uiGrAchievements holds the panel's scale tween rather than an object; when the tween
		// finishes, it calls DoneTwAchievements.
		achievement.uiGrAchievements = Tween<TweenScale>(achievementPanel);
		achievement.uiGrAchievements.onFinished.Add(new EventDelegate(achievement, "DoneTwAchievements"));
		var achievementGrid = Grid("Grid", achievementPanel);
		achievement.gridrootAchievements = achievementGrid.gameObject;
		Button("CloseAchievements", achievementPanel, achievement, "HideAchievements");
		foreach (var a in achievementRows)
		{
			// Rows are named by key with two digits, for example key 0 gives "00 Achievement" and
			// key 26 gives "26 Achievement".
			var row = Obj(a.key.ToString("00") + " Achievement", achievementGrid.gameObject);
			row.tag = "AchievementItem";
			var wg = row.AddComponent<UIWidget>();
			wg.width = 600;
			wg.height = 100;
			var item = row.AddComponent<MCAchievementItem>();
			item.aKey = a.key;
			item.aName = a.name;
			item.aDescription = a.description;
			item.aGoalValue = a.goal;
			// A progress of 0 hides progress, 1 shows a count and 2 shows a percent. Stroller (key
			// 2, goal 30) has 2, so both flags are true.
			item.ShowProgress = a.progress > 0;
			item.displayAsPercent = a.progress == 2;
			Label("Label", row);
			item.icon = Add<UISprite>("icon", row);
			item.icon.width = item.icon.height = 64;
			// Each row's brag button is named Brag plus the key, for example Brag8, and calls
			// BragOnFacebook on that row's own item.
			item.buttBrag = MCButton("Brag" + a.key, row, item, "BragOnFacebook", "Brag").gameObject;
		}

		var promo = Add<CommonSelfPromo>("SelfPromo", ui);
		var promoPanel = Obj("Panel", promo.gameObject);
		promo.twUiGr = Tween<TweenScale>(promoPanel);
		promo.lbA = Label("GameA", promoPanel);
		promo.lbB = Label("GameB", promoPanel);
		promo.texA = Add<UITexture>("ImageA", promoPanel);
		promo.texB = Add<UITexture>("ImageB", promoPanel);
		// The fallback texture is a blank 128 by 128 image.
		promo.defaultTexture = new Texture2D(128, 128) { name = "default" };
		Button("PromoA", promoPanel, promo, "OpenURLA");
		Button("PromoB", promoPanel, promo, "OpenURLB");
		Button("ClosePromo", promoPanel, promo, "HideSelfPromo");

		var op = Add<CommonOperator>("CommonOperator");
		op.gameObject.tag = "CommonOperator";
		var gamePlay = Add<GamePlay>("GamePlay");
		var comMusic = Add<CommonMusic>("CommonMusic");
		comMusic.aus = comMusic.gameObject.AddComponent<AudioSource>();
		// Three track clips go in clips, with the high score and level over clips kept apart.
		comMusic.clips = new[] { Clip("Track1"), Clip("Track2"), Clip("Track3") };
		comMusic.clipNewHighScore = Clip("NewHighScore");
		comMusic.clipLevelOver = Clip("LevelOver");

		// The character: body, head, four leg segments spread a little either side of upright.
		var body = Obj("Char", null, 0, 2.5f);
		var charr = body.AddComponent<Char>();
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<Animation>();
		charr.force = new Vector3(60, 0, 0);
		charr.torque = 30;
		charr.colH = Add<Collider2D>("Head", body);
		Rigidbody2D Segment(string name, GameObject parent, float angle, out Collider2D col)
		{
			// Each segment sits half a unit below its parent's origin, turned by angle. The lower
			// legs add another 10 or -10 degrees, so Host's where sums LegL1 to 10 + 10 = 20 while
			// the body is upright.
			var go = Obj(name, parent, 0, -0.5f);
			go.transform.localEulerAngles = new Vector3(0, 0, angle);
			// The hinge is added without a connected body set here.
			go.AddComponent<HingeJoint2D>();
			col = go.AddComponent<Collider2D>();
			// Each Leg gets gamePlay now, before gamePlay's own fields are filled further down.
			go.AddComponent<Leg>().gamePlay = gamePlay;
			return go.AddComponent<Rigidbody2D>();
		}
		charr.legL = Segment("LegL", body, 10, out charr.colL);
		charr.legL1 = Segment("LegL1", charr.legL.gameObject, 10, out charr.colL1);
		charr.legR = Segment("LegR", body, -10, out charr.colR);
		charr.legR1 = Segment("LegR1", charr.legR.gameObject, -10, out charr.colR1);
		// Each foot mark lies half a unit below its lower leg's origin.
		charr.markLegL = Obj("MarkLegL", charr.legL1.gameObject, 0, -0.5f).transform;
		charr.markLegR = Obj("MarkLegR", charr.legR1.gameObject, 0, -0.5f).transform;
		charr.gamePlay = gamePlay;
		// The ground collider stays at the origin, 2.5 units below the character's start.
		Add<Collider2D>("z_Ground");
		Add<Shadow>("Shadow", null).target = body.transform;

		var cam = Add<Camera>("Camera");
		// The camera is orthographic size 4, placed at (2, 1, -10).
		cam.orthographicSize = 4;
		cam.transform.localPosition = new Vector3(2, 1, -10);

		var obstacles = Obj("Obstacles");
		// The order of this array fixes the obstacle names: Ball becomes Obstacle0 and Puddle
		// becomes Obstacle4.
		var kinds = new[] { ObstacleKind.Ball, ObstacleKind.ICS, ObstacleKind.Cone, ObstacleKind.Lollipop, ObstacleKind.Puddle };
		var marks = Obj("Marks");
		DistanceMark Mark(string name)
		{
			var mark = Add<DistanceMark>(name, marks);
			mark.label = Add<TextMesh>("Label", mark.gameObject);
			return mark;
		}

		// BonusCurrent is a child of the camera at (-5, 3), so it moves with the view, and the
		// trail tween runs from the body to it.
		var bonusCurrent = Obj("BonusCurrent", cam.gameObject, -5, 3).AddComponent<Animation>();
		var bonusTrail = Obj("BonusTrail");
		var twTransPos = Tween<TweenTransform>(bonusTrail);
		twTransPos.from = body.transform;
		twTransPos.to = bonusCurrent.transform;
		var backgrounds = Obj("Backgrounds");
		// Four backgrounds, BG0 to BG3, all under Backgrounds.
		var allBG = Enumerable.Range(0, 4).Select(i => Obj("BG" + i, backgrounds).transform).ToArray();

		// The ball starts at (8, 0.5) and the goal at (12, 1).
		var ball = Obj("zzzzz_FootBall", null, 8, 0.5f);
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<Collider2D>();
		var ballSound = ball.AddComponent<SoundOnCollision>();
		ballSound.aus = ball.AddComponent<AudioSource>();
		ballSound.clip = Clip("BallHit");
		var goal = Obj("Goal", null, 12, 1);
		goal.AddComponent<Rigidbody2D>();
		goal.AddComponent<Collider2D>();
		goal.AddComponent<Animation>();
		goal.AddComponent<Star>().charr = charr;

		// Heads-up display.
		var hud = Obj("HUD", ui);
		// The tap area takes the screen size read at build time and calls ChangeLegs on the
		// character.
		Button("TapArea", hud, charr, "ChangeLegs", Screen.width, Screen.height);
		Button("Menu", hud, menus, "ShowMenu");
		var replay = Button("Replay", hud, op, "RestartLevel");
		var kick = Button("Kick", hud, charr, "Kick");
		Add<TestPrompt>("TestPrompt").testPrompt = true;

		// Buttons for every public action, as the scene's inspector wires them.
		Button("RestartGame", general, op, "RestartGame");
		Button("Continue", levelOver.uiGrGameOver, op, "GameOverContinue");
		var moreGames = Button("MoreGames", general, op, "MoreGames");
		var rateApp = Button("RateApp", general, op, "RateApp");
		// This button has no collider, so Host's click always fires DisableAd on it.
		menus.buttDisableAds.AddComponent<UIButton>().onClick.Add(new EventDelegate(op, "DisableAd"));
		Button("Achievements", general, achievement, "ShowAchievements");
		Button("Football", general, gamePlay, "PlayFootBall");
		Button("Adventure", general, gamePlay, "PlayAdventure");
		Button("Refresh", global, menus, "RefreshData");
		Button("PostScore", global, menus, "PostScore");
		Button("FBLogin", signedOut, menus, "FBLogin");
		Button("Brag", general, menus, "BragOnFacebook");
		Button("Challenge", general, menus, "ChallengeFriends");
		// iosLiveDependends holds the MoreGames and RateApp button objects.
		menus.iosLiveDependends = new[] { moreGames, rateApp };

		// The inspector's references between the scripts.
		op.comLevelOver = levelOver;
		op.comGui = menus;
		op.howTo = howTo;
		op.gamePlay = gamePlay;
		op.lbCurScore = Label("Score", hud);
		// The chained assignment gives op to levelOver.comOp, menus.comOp and menus.op.
		levelOver.comOp = menus.comOp = menus.op = op;
		levelOver.comMusic = menus.comMusic = gamePlay.comMusic = comMusic;
		menus.comLevelOver = gamePlay.comLevelOver = levelOver;
		// uiGrToast is the toast's label object, not the MCToast object.
		menus.uiGrToast = toast.labelToast.gameObject;
		comMusic.gamePlay = gamePlay;
		gamePlay.comAchiev = achievement;
		gamePlay.comOp = op;
		gamePlay.charr = charr;
		gamePlay.playCam = cam;
		gamePlay.phys2DMat = material;
		gamePlay.lbDisHighest = Label("BestDistance", hud);
		gamePlay.bgColors = new[] { new Color(0.6f, 0.85f, 1f), new Color(0.3f, 0.7f, 0.3f) };
		// These arrays group objects by mode: obstacles, marks and the bonus counter for one, and
		// ball, goal and the Kick button for the other.
		gamePlay.objAdventures = new[] { obstacles, marks, bonusCurrent.gameObject };
		gamePlay.objFootBalls = new[] { ball, goal, kick };
		gamePlay.twButtReplay = Tween<TweenPosition>(replay);
		// The Replay button slides in from one screen height below; to is left at its default of
		// zero.
		gamePlay.twButtReplay.from = new Vector3(0, -Screen.height, 0);
		gamePlay.markLast = Mark("MarkLast");
		gamePlay.markEarlier = Mark("MarkEarlier");
		gamePlay.markCurrent = Mark("MarkCurrent");
		gamePlay.markHighest = Mark("MarkHighest");
		// The index from Select names each obstacle, so Cone, the third kind, becomes Obstacle2
		// under Obstacles with its own Collider2D. The transforms keep the order of kinds.
		gamePlay.obstacles = kinds.Select((k, i) => {
			var o = Add<Obstacle>("Obstacle" + i, obstacles);
			o.kind = k;
			o.gameObject.AddComponent<Collider2D>();
			return o.transform;
		}).ToArray();
		gamePlay.animBonusFly = Obj("BonusFly", null, 0, 3).AddComponent<Animation>();
		// BonusFly sits at the root at (0, 3), so its text lists in look as "BonusFly/Label:
		// text".
		gamePlay.lbBonusFly = Add<TextMesh>("Label", gamePlay.animBonusFly.gameObject);
		gamePlay.animBonusCurrent = bonusCurrent;
		gamePlay.lbBonusCurrent = Add<TextMesh>("Label", bonusCurrent.gameObject);
		gamePlay.twTransPos = twTransPos;
		gamePlay.twTransScl = Tween<TweenScale>(bonusTrail);
		// The fairy is also under the camera, at (-4, 3), one unit right of BonusCurrent.
		gamePlay.bonusFairy = Obj("BonusFairy", cam.gameObject, -4, 3).transform;
		gamePlay.bgParent = backgrounds.transform;
		gamePlay.allBG = allBG;
		// bg1 and bg2 start as BG0 and BG1.
		gamePlay.bg1 = allBG[0];
		gamePlay.bg2 = allBG[1];
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test starts the example's scenes on the engine stand-in and plays them as a player would.
public class JobTests {
	// What the speakers and pads wrote.
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Objects already reported by Await or the waves test; HashSet.Add returns false on a repeat,
	/// so each object counts once.
	/// </summary>
	readonly HashSet<GameObject> seen = new HashSet<GameObject>();

	public JobTests() {
		// Sound and vibration lines land in this log, which Lines counts.
		Console.SetError(log);
		Input.axes.Clear();
		Input.pads = 0;
		// The menu switches to 1280x720, which the first test checks, so the size is put back
		// before each test.
		Screen.SetResolution(640, 480, false);
		// Its first frame plays what the last test left, then loads the menu; then time and sound are as at a start.
		Program.Start();
		// A previous test may have left a game over or a pause behind, with time scale 0 and
		// volume 0.2.
		Time.timeScale = 1;
		AudioListener.volume = 1;
	}

	static void Run(float seconds) { Program.Run(seconds); }
	static void Axis(string name, float value) { Input.axes[name] = value; }
	static void Press(string button) {
		Input.Press(button);
		// The queued button is down only in the first of the six frames.
		Run(0.1f);
	}
	static GameObject Find(string name) { return GameObject.Find(name); }
	static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	static string Scene { get { return Engine.scenes[Application.loadedLevel].name; } }
	static Vector3 Position(string name) { return Find(name).transform.position; }
	/// <summary>
	/// Each line is trimmed so a trailing carriage return does not matter; only exact matches
	/// count.
	/// </summary>
	int Lines(string line) { return log.ToString().Split('\n').Count(l => l.Trim() == line); }

	// Plugs both pads and starts "Main" from the menu; the waves, which come at random places, are kept off unless asked.
	static void Play(bool waves = false) {
		Input.pads = 2;
		Run(0.1f);
		Press("1_Start");
		// Main is already loaded by the end of the press's six frames, so Waves can be found and
		// switched.
		Find("Waves").SetActive(waves);
	}

	static GameObject Spawn(string wave, float x, float y) {
		// The prefab is not in the object list, so it is taken from the generator that holds it.
		GameObject prefab = Engine.objects.First(g => g.name == wave + " Wave").GetComponent<WaveGenerator>().prefab;
		return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, y), Quaternion.identity);
	}

	// Plays frame by frame until a new object of that name shows, or the time is out.
	GameObject Await(string name, float seconds) {
		for (int i = 0; i < seconds * 60; i++) {
			Engine.Frame(1f / 60);
			// seen.Add in the predicate marks the returned object, so a later Await for the same
			// name skips it.
			GameObject g = Engine.objects.FirstOrDefault(o => o.name == name && seen.Add(o));
			if (g) return g;
		}
		return null;
	}

	[Fact]
	public void MenuShowsThePadsAndStartsWithTwo() {
		Run(0.1f);
		// The menu has set this size by the end of the first 0.1 s.
		Assert.Equal((1280, 720), (Screen.width, Screen.height));
		Assert.True(Find("Player 1 not connected") && Find("Player 2 not connected"));
		Assert.False(Find("Player 1 connected") || Find("Player 2 connected") || Find("Press Start"));
		Input.pads = 1;
		// With one pad plugged, Start shows player 1 as connected but does not leave the menu.
		Press("1_Start");
		Assert.True(Find("Player 1 connected") && Find("Player 2 not connected"));
		Assert.False(Find("Player 1 not connected") || Find("Player 2 connected") || Find("Press Start"));
		Assert.Equal("Menu", Scene);
		Input.pads = 2;
		Run(0.1f);
		Assert.True(Find("Player 1 connected") && Find("Player 2 connected") && Find("Press Start"));
		// Player 2's Start also starts the game.
		Press("2_Start");
		Assert.Equal("Main", Scene);
	}

	[Fact]
	public void UnpluggedPadGoesBackToTheMenu() {
		Play();
		Run(1);
		Assert.Equal("Main", Scene);
		Input.pads = 1;
		// Losing a pad returns to the menu within 0.1 s.
		Run(0.1f);
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void KilledEnemiesLowerTheEnemyScoreAndZeroEndsTheGame() {
		Play();
		Assert.Equal("5000", Get<UILabel>("Enemy Score").text);
		Get<PlayerManifest>("Player 1").AddScore(30);
		GameObject ship = Spawn("LightShip", 0, 4);
		// Two bullets in the same step.
		ship.SendMessage("Hit", new HitInfo());
		// The ship has 1 HP and is worth 10, and it counts once despite two hits: 5000 - 10 =
		// 4990.
		ship.SendMessage("Hit", new HitInfo());
		Run(0.1f);
		Assert.Equal("4990", Get<UILabel>("Enemy Score").text);
		Get<GameManifest>("Game Controller").EnemyScore = 0;
		// An enemy score of zero ends the game and stops time.
		Run(0.1f);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Player 1 wins !\nScore : 30 points.", Get<UILabel>("Game Over Label").text);
		// Frames still run at time scale 0, so input is read and Start restarts the game.
		Press("1_Start");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("5000", Get<UILabel>("Enemy Score").text);
		Assert.False(Find("Game Over"));
		// A score below zero also ends the game.
		Get<GameManifest>("Game Controller").EnemyScore = -1;
		Run(0.1f);
		Press("2_Select");
		Assert.Equal("Menu", Scene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GameOverWithEqualScoresIsADraw() {
		Play();
		Get<PlayerManifest>("Player 1").AddScore(20);
		Get<PlayerManifest>("Player 2").AddScore(20);
		Get<GameManifest>("Game Controller").EnemyScore = 0;
		Run(0.1f);
		Assert.True(Find("Game Over"));
		// In a draw, the shared score is shown once.
		Assert.Equal("Draw !\nScore : 20.", Get<UILabel>("Game Over Label").text);
	}

	[Fact]
	public void StartPausesAndResumes() {
		Play();
		Press("2_Start");
		// Pausing stops time and turns the volume down to 0.2.
		Assert.Equal((0f, 0.2f), (Time.timeScale, AudioListener.volume));
		Assert.True(Find("Pause"));
		Press("1_Start");
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
		Assert.False(Find("Pause"));
		Press("1_Start");
		Press("1_Select");
		Assert.Equal("Menu", Scene);
		Assert.Equal((1f, 1f), (Time.timeScale, AudioListener.volume));
	}

	[Fact]
	public void SticksMoveAndTurnThePlayersAndWallsStopThem() {
		Play();
		Axis("1_Left Analog X", -1);
		Axis("2_Left Analog Y", 1);
		Run(2);
		// At 1280x720 the screen's edges are 8.89 and 5 from its centre; a player is 1 wide.
		Assert.Equal(-8.39f, Position("Player 1").x, 2);
		Assert.Equal(4.5f, Position("Player 2").y, 2);
		Axis("1_Right Analog X", 0);
		Axis("1_Right Analog Y", -1);
		Run(0.1f);
		// Pointing the right stick at (0, -1) turns the player to 90 degrees.
		Assert.Equal(90, Find("Player 1").transform.rotation.eulerAngles.z, 2);
	}

	[Fact]
	public void BulletsFlyStraightHurtWhatTheyHitAndScore() {
		Play();
		Axis("1_Triggers", -1);
		Run(0.3f);
		// The bullet's x is checked to whole units only.
		Assert.Equal(0, Position("Bullet").x, 0);
		Assert.Equal(0, Position("Bullet").y);
		Run(0.7f);
		// One second later no bullet is left, and an explosion marks where one hit.
		Assert.Equal(0, Engine.objects.Count(g => g.name == "Bullet"));
		Assert.True(Find("Explosion"));
		GameObject phoenix = Spawn("Phoenix", -2, 0);
		Run(0.2f);
		// The Phoenix has 2 HP and loses one to the hit.
		Assert.Equal(1, phoenix.GetComponent<GenericEnemy>().HP);
		Assert.Equal(20, Get<PlayerManifest>("Player 1").Score);
		// Holding the trigger for a second fires two shots.
		Assert.Equal(2, Lines("[speakers] shoot"));
	}

	[Fact]
	public void KilledPlayerExplodesPaysItsKillerAndRespawns() {
		Play();
		PlayerManifest player = Get<PlayerManifest>("Player 2");
		player.AddScore(150);
		Axis("1_Triggers", -1);
		Run(3.2f);
		Assert.Equal(5, player.HP);
		Run(0.6f);
		Assert.Equal(4, player.HP);
		// The bar is 100 wide at 5 HP, which is 20 per point, so 4 HP gives 80.
		Assert.Equal(80, Get<UISprite>("Player 2 HP").width);
		Run(4.3f);
		Axis("1_Triggers", 0);
		// The dead player is parked far off the screen at x 80000.
		Assert.Equal(80000, Position("Player 2").x);
		Assert.Equal((1, 1, 1, 1), (Lines("[speakers] explosion"), Lines("[speakers] laugh"), Lines("[pad One] vibration 0.8 0.8"), Lines("[pad Two] vibration 0.8 0.8")));
		// The killer takes 100 of the victim's 150, which leaves 100 and 50.
		Assert.Equal(("100", "50"), (Get<UILabel>("Player 1 Score").text, Get<UILabel>("Player 2 Score").text));
		Assert.True(Get<UISprite>("Player 1 Up").alpha > 0 && Get<UISprite>("Player 2 Down").alpha > 0);
		Run(1);
		// The pad stub writes only changes, so each pad logs exactly one stop.
		Assert.Equal((1, 1), (Lines("[pad One] vibration 0 0"), Lines("[pad Two] vibration 0 0")));
		Assert.Equal(0, Get<UISprite>("Player 2 Down").alpha);
		Run(2);
		// The player respawns at its start point (4, 0) with the full 5 HP.
		Assert.Equal((4f, 0f, 5), (Position("Player 2").x, Position("Player 2").y, player.HP));
		Axis("1_Triggers", -1);
		Run(1);
		// Another second of fire leaves the respawned player at 5 HP.
		Assert.Equal(5, player.HP);
	}

	[Fact]
	public void PlayerKilledByNoPlayerLosesAtMostItsScoreToTheEnemy() {
		Play();
		Run(3);
		Get<PlayerManifest>("Player 1").AddScore(40);
		Find("Player 1").SendMessage("Hit", new HitInfo { damage = 5 });
		Find("Player 1").SendMessage("Hit", new HitInfo { damage = 5 });
		// The second hit changes nothing, and the enemy gains only the 40 points the player had:
		// 5000 + 40 = 5040.
		Assert.Equal(0, Get<PlayerManifest>("Player 1").Score);
		Assert.Equal(5040, Get<GameManifest>("Game Controller").EnemyScore);
		Run(3.1f);
		// The player respawns at its start x of -4 after 3.1 s, with a single explosion sound.
		Assert.Equal((-4f, 1), (Position("Player 1").x, Lines("[speakers] explosion")));
	}

	// Player 1 walks from (-4, 0) onto the collectible at (0, 3) once it shows, then steps down to (0, 1.5).
	static void TakeTheCollectible() {
		// The collectible's 5 s start delay falls between the 4.8 s and 5.1 s checks.
		Run(4.8f);
		Assert.False(Find("Shadow Collectible"));
		Run(0.3f);
		Assert.True(Find("Shadow Collectible"));
		// (0.8, 0.6) is the unit direction of the (4, 3) step, so covering 5 units in 0.5 s means
		// 10 units a second; 0.15 s down then covers 1.5.
		Axis("1_Left Analog X", 0.8f);
		Axis("1_Left Analog Y", 0.6f);
		Run(0.5f);
		Axis("1_Left Analog X", 0);
		Axis("1_Left Analog Y", -1);
		Run(0.15f);
		Axis("1_Left Analog Y", 0);
	}

	[Fact]
	public void ShadowBulletCallsADragonOnTheOtherPlayer() {
		Play();
		TakeTheCollectible();
		Assert.True(Get<PlayerShoot>("Player 1").HasShadowBullet);
		Assert.False(Find("Shadow Collectible"));
		// The stick values 4 and 1.5 match the gap between player 1 at (0, 1.5) and player 2 at
		// (4, 0).
		Axis("1_Right Analog X", 4);
		Axis("1_Right Analog Y", 1.5f);
		Axis("1_Triggers", 1);
		Run(0.7f);
		// The dragon in play is found by the name Shadow, not by its prefab's name.
		DragonShadow dragon = Get<DragonShadow>("Shadow");
		Assert.Equal((Find("Player 2"), Find("Player 1")), (dragon.Focus, dragon.Owner));
		Run(2);
		Assert.False(dragon);
		// The dragon's kill pays player 1 10 points.
		Assert.Equal(10, Get<PlayerManifest>("Player 1").Score);
		Assert.True(Get<PlayerCollisions>("Player 2").IsDead());
	}

	[Fact]
	public void MissedShadowTurnsOnItsShooterOneDragonAtATimeAndNoCollectibleWhileArmed() {
		Play();
		TakeTheCollectible();
		// No collectible appears for 10.5 s while player 1 still holds the shadow bullet.
		Run(10.5f);
		Assert.False(Find("Shadow Collectible"));
		Get<PlayerShoot>("Player 2").HasShadowBullet = true;
		Axis("1_Triggers", 1);
		Axis("2_Triggers", 1);
		// Player 2's shot leaves the screen first, then player 1's.
		Run(0.5f);
		DragonShadow dragon = Get<DragonShadow>("Shadow");
		Assert.Equal((Find("Player 2"), Find("Player 1")), (dragon.Focus, dragon.Owner));
		Run(0.4f);
		// Even after the second shot leaves the screen, only one dragon exists.
		Assert.Equal(1, Engine.objects.Count(g => g.name == "Shadow"));
		Run(4.1f);

		// The collectible returns once nobody is armed.
		Assert.True(Find("Shadow Collectible"));
	}

	[Fact]
	public void EnemiesAimShootChaseCircleAndHurt() {
		Play();
		Run(3);
		GameObject ship = Spawn("LightShip", -8, 3), zeppelin = Spawn("Zeppelin", -8, -3), phoenix = Spawn("Phoenix", 4, -2), formation = Spawn("Phoenix Formation", 0, 4);
		Run(0.7f);
		// From (-8, 3) to player 1 at (-4, 0), atan2(-3, 4) is -36.87 degrees, which is 323.13;
		// from (-8, -3) the same sum gives +36.87.
		Assert.Equal(323.13f, ship.transform.rotation.eulerAngles.z, 1);
		Assert.Equal(36.87f, zeppelin.transform.rotation.eulerAngles.z, 1);
		// 0.7 s at speed 2 is 1.4 units along (0.8, -0.6), so (-8, 3) becomes (-6.88, 2.16).
		Assert.Equal(-6.88f, ship.transform.position.x, 1);
		Assert.Equal(2.16f, ship.transform.position.y, 1);
		// Player 1 has lost 2 HP and player 2 has lost 1.
		Assert.Equal(3, Get<PlayerManifest>("Player 1").HP);
		Assert.Equal(4, Get<PlayerManifest>("Player 2").HP);
		Assert.Equal(1, phoenix.GetComponent<GenericEnemy>().HP);
		for (int i = 0; i < 3; i++)
			Assert.Equal(1, Vector3.Distance(formation.transform.GetChild(i).position, formation.transform.position), 3);
	}

	[Fact]
	public void ShipsTurnBackWhenTheyLeaveTheScreenAndWeave() {
		Play();
		GameObject ship = Spawn("LightShip", -6, 0), weaver = Spawn("LightShipOsc", -8, 0);
		// Both players move off y 0, away from the ships' row.
		Axis("1_Left Analog Y", 1);
		Axis("2_Left Analog Y", -1);
		Run(1);
		Assert.Equal(0.96f, weaver.transform.position.y, 1);
		Run(7);
		float x = ship.transform.position.x;
		Run(0.5f);
		// After leaving the screen, the ship heads back the way it came.
		Assert.True(ship.transform.position.x < x);
	}

	[Fact]
	public void BossSettlesCrossesTurnsBackEnragesAndBringsTheMusicBack() {
		Play();
		GameObject boss = Spawn("Dark Dragon", -10.4f, 2);
		DarkDragon dragon = boss.GetComponent<DarkDragon>();
		Run(0.3f);
		// The boss music starts exactly once.
		Assert.Equal(1, Lines("[speakers] boss"));
		// The boss settles at y -0.2.
		Assert.Equal(-0.2f, boss.transform.position.y, 3);
		Assert.True(Lines("[speakers] boss shot") > 0);
		Run(12);
		float x = boss.transform.position.x;
		Run(0.5f);
		// The boss has crossed past x 5 and is now moving back.
		Assert.True(x > 5 && boss.transform.position.x < x);
		Assert.Equal(1, dragon.atkSpeed);
		Run(3);
		Assert.Equal(2, dragon.atkSpeed);
		Run(15);
		// The attack speed doubles twice: 1, then 2, then 4.
		Assert.Equal(4, dragon.atkSpeed);
		int explosions = Lines("[speakers] explosion"), laughs = Lines("[speakers] laugh"), enemyScore = Get<GameManifest>("Game Controller").EnemyScore;
		// 30 damage equals the boss's 30 HP.
		boss.SendMessage("Hit", new HitInfo { damage = 30 });
		Run(0.1f);
		Assert.False(boss);
		Assert.Equal((1, explosions + 1, laughs + 1), (Lines("[speakers] main"), Lines("[speakers] explosion"), Lines("[speakers] laugh")));
		// The boss's score value is 500.
		Assert.Equal(enemyScore - 500, Get<GameManifest>("Game Controller").EnemyScore);
	}

	[Fact]
	public void WavesSpawnOutsideTheScreenOneAfterAnotherThenTheGameIsOver() {
		Play(true);
		var spawned = new List<(string name, float time)>();
		// The loop plays at most 120 s, or until the game-over screen shows.
		for (int frame = 0; frame < 120 * 60 && !Find("Game Over"); frame++) {
			Engine.Frame(1f / 60);
			foreach (GameObject enemy in Engine.objects.Where(g => g.GetComponent<GenericEnemy>() && g.transform.parent == null && seen.Add(g)).ToList()) {
				// Just outside one side of the screen, whose edges are 8.89 and 5 from its centre, and within the other two.
				Vector3 p = enemy.transform.position, half = enemy.renderer.bounds.extents;
				// 8.889 is 5 × 1280/720; the enemy's half extents come from its scale.
				Assert.True(Mathf.Abs(Mathf.Abs(p.x) - half.x - 8.889f) < 0.001f && Mathf.Abs(p.y) <= 5 || Mathf.Abs(Mathf.Abs(p.y) - half.y - 5) < 0.001f && Mathf.Abs(p.x) <= 8.889f);
				spawned.Add((enemy.name, Time.time));
				// Each enemy is destroyed at once, so none moves or is killed by play.
				UnityEngine.Object.Destroy(enemy);
			}
		}
		Assert.Equal(new[] { "LightShip", "LightShipOsc", "Zeppelin", "Phoenix", "Phoenix Formation", "Dark Dragon" }, spawned.Select(s => s.name).Distinct());
		// GroupBy keeps first-appearance order, so the counts line up with the Wave calls: 3, 3,
		// 2, 4, 2, 1.
		Assert.Equal(new[] { 3, 3, 2, 4, 2, 1 }, spawned.GroupBy(s => s.name).Select(g => g.Count()));
		foreach (var wave in spawned.GroupBy(s => s.name))
			Assert.All(wave.Zip(wave.Skip(1), (a, b) => b.time - a.time), delay => Assert.InRange(delay, 1, 2.02f));
		// Once the last wave is over, the game-over screen stops time.
		Assert.Equal(0, Time.timeScale);
		Press("1_Start");
		Assert.Equal(("Main", 1f), (Scene, Time.timeScale));
	}

	[Fact]
	public void NextWaveWaitsForItsShareOfTheLastDestroyed() {
		Play(true);
		UnityEngine.Object.Destroy(Await("LightShip", 4));
		// Two of the three ships are destroyed, and the third stays.
		UnityEngine.Object.Destroy(Await("LightShip", 2.1f));
		// The next wave does not arrive within 1.9 s but does arrive within the following 2.1 s.
		Assert.Null(Await("LightShipOsc", 1.9f));
		Assert.NotNull(Await("LightShipOsc", 2.1f));
	}

	[Fact]
	public void LoopGeneratorRunsOnItsOwnFromItsStartDelay() {
		Play();
		// The generator is made by hand and belongs to no wave set, so it runs on its own settings
		// alone.
		WaveGenerator loop = new GameObject("Loop").AddComponent<WaveGenerator>();
		loop.prefab = Engine.objects.First(g => g.name == "Phoenix Wave").GetComponent<WaveGenerator>().prefab;
		loop.loop = true;
		loop.nbUnitsLeft = 1;
		loop.startDelay = 2;
		Assert.Null(Await("Phoenix", 1.9f));
		// Three spawns follow, each within 2.1 s of the last, and each is destroyed.
		for (int i = 0; i < 3; i++) UnityEngine.Object.Destroy(Await("Phoenix", 2.1f));
	}

	[Fact]
	public void DeathZonesDestroyWhatEntersAndTheWaterFadesInALoop() {
		Play();
		// x 15 lies inside the right death zone, which spans 14 to 18.
		GameObject phoenix = Spawn("Phoenix", 15, 0);
		UISprite water1 = Get<UISprite>("Water 1"), water2 = Get<UISprite>("Water 2");
		Run(0.1f);
		Assert.False(phoenix);
		Run(4);
		// The two backgrounds' alphas take turns, and the swap repeats.
		Assert.True(water2.alpha > 0.6f && water1.alpha < 0.4f);
		Run(3.33f);
		Assert.True(water1.alpha > 0.6f && water2.alpha < 0.4f);
		Run(1.7f);
		Assert.True(water1.alpha < 0.4f && water2.alpha > 0.6f);
	}

	[Fact]
	public void ExplosionTakesItsSizeAndGoesWhenPlayed() {
		Play();
		GameObject explosion = (GameObject)UnityEngine.Object.Instantiate(Get<PlayerCollisions>("Player 1").explosionPrefab, Vector3.zero, Quaternion.identity);
		explosion.GetComponent<Explosion>().SetSize(2);
		// SetSize sets the explosion's scale.
		Assert.Equal(2, explosion.transform.localScale.x);
		Run(0.4f);
		Assert.True(explosion);
		Run(0.2f);
		// The animator's 0.5 s length means the explosion is still there at 0.4 s and gone by 0.6
		// s.
		Assert.False(explosion);
	}

	[Fact]
	public void HealthBarSitsOverItsTargetAndChangesWidth() {
		Play();
		Axis("1_Left Analog Y", 1);
		Run(0.2f);
		HealthBar bar = Get<HealthBar>("Player 1 Health Bar");
		// Player 1 is at (-4, 2) on a screen that spans 8.89 and 5 from its centre.
		Assert.Equal(0.275f, bar.transform.position.x, 3);
		Assert.Equal(0.7f, bar.transform.position.y, 3);
		bar.ChangeHP(-2);
		Assert.Equal(3, bar.Hitpoints);
		// The bar is 10 pixels per HP, so 50 at 5 HP becomes 30 at 3.
		Assert.Equal(30, bar.guiTexture.pixelInset.width);
	}

	[Fact]
	public void SingleBehaviourGivesTheScenesOneOrMakesOne() {
		// The menu has no MusicController, so asking for one makes an object with this name.
		MusicController made = SingleBehaviour<MusicController>.instance;
		Assert.Equal("_SingleBehaviour_<MusicController>", made.gameObject.name);
		Assert.Same(made, SingleBehaviour<MusicController>.instance);
		Play();
		// Once Main's Music object exists, it is the instance returned.
		Assert.Same(Get<MusicController>("Music"), SingleBehaviour<MusicController>.instance);
	}
}

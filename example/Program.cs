// The start: it does what Unity would for this game. It builds the "Menu" and "Main" scenes from the game's own
// classes, plays them on the engine stand-in (stubs/UnityEngine), takes the pads as typed commands and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's two scenes in code and plays them from standard input. Start fills the layer
/// names and the collision matrix, registers BuildMenu and BuildMain as the scene builders, then
/// plays one zero-length frame so the queued Menu load takes effect. Main then reads one command
/// per line. pads sets the plugged pad count, press queues a button for the next frame, axis sets a
/// named axis, and run plays that many seconds at 60 frames a second and then prints every active
/// object. The helpers below make objects, take prefabs out of the scene and attach the game's
/// scripts with their settings.
/// </summary>
public static class Program {

	// The project's layers; each meets every other but where Start says otherwise.
	static readonly string[] layers = { "Default", "Player1", "Player2", "Wall", "Collectible", "Player1Bullet", "Player2Bullet", "Enemy", "EnemyBullet", "DeathZone" };

	public static void Main() {
		Start();
		// The loop ends when standard input ends.
		for (string line; (line = Console.ReadLine()) != null;) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Every command needs a value, so shorter lines are skipped; an unknown first word
			// also falls through the switch and does nothing.
			if (words.Length < 2) continue;
			switch (words[0]) {
			case "pads": Input.pads = int.Parse(words[1]); break;
			case "press": Input.Press(words[1]); break;
			// The axis name may contain spaces and only the last word is the value, so "axis
			// 1_Left Analog X -1" sets "1_Left Analog X" to -1.
			case "axis": Input.axes[string.Join(" ", words[1..^1])] = float.Parse(words[^1]); break;
			case "run": Run(float.Parse(words[1])); Print(); break;
			}
		}
	}

	public static void Start() {
		LayerMask.names = layers;
		// Each Meets call rewrites its layer's whole row and column, so a later call can undo a
		// crossing an earlier one allowed; Wall ends up ignoring other walls because it is not in
		// its own list.
		Meets("Wall", "Player1", "Player2");
		Meets("Collectible", "Player1", "Player2");
		Meets("Player1Bullet", "Player2", "DeathZone");
		Meets("Player2Bullet", "Player1", "DeathZone");
		// Players pass through each other.
		Ignore("Player1", "Player2");
		// Pairs that no call touches, such as Enemy against the players, keep the matrix's default
		// and collide.
		Ignore("EnemyBullet", "Enemy");
		Ignore("Enemy", "Enemy");
		Ignore("DeathZone", "DeathZone");
		// The list order gives the level indexes that LoadLevel(int) and loadedLevel use: Menu is
		// 0 and Main is 1.
		Engine.scenes = new List<(string, Action)> { ("Menu", BuildMenu), ("Main", BuildMain) };
		Application.LoadLevel("Menu");
		// LoadLevel only queues the load, so this zero-second frame first plays whatever scene is
		// left; Load at its end then destroys that scene and builds Menu.
		Engine.Frame(0);
	}

	/// <summary>
	/// Switches this layer's collision on for each listed layer and off for every other one;
	/// Meets("Collectible", "Player1", "Player2") leaves the collectible touching only the two
	/// players.
	/// </summary>
	static void Meets(string layer, params string[] others) {
		for (int i = 0; i < layers.Length; i++)
			Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer), i, !others.Contains(layers[i]));
	}

	static void Ignore(string layer, string other) {
		Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(layer), LayerMask.NameToLayer(other));
	}

	public static void Run(float seconds) {
		// Frames are a fixed 1/60 s and their count is rounded, so 0.1 s plays 6 frames and 0.15 s
		// plays 9.
		for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame(1f / 60);
	}

	public static void Print() {
		Console.WriteLine("== " + Engine.scenes[Application.loadedLevel].name);
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy)) {
			Vector3 p = g.transform.position;
			UILabel label = g.GetComponent<UILabel>();
			UISprite sprite = g.GetComponent<UISprite>();
			// Label newlines are written as \n so each object stays on one output line; the label
			// and sprite parts appear only when the object has those components.
			Console.WriteLine($"{g.name} x {p.x:0.##} y {p.y:0.##} rotation {g.transform.rotation.eulerAngles.z:0.#}"
				+ (label ? " text \"" + label.text?.Replace("\n", "\\n") + "\"" : "")
				+ (sprite ? $" width {sprite.width} alpha {sprite.alpha:0.##}" : ""));
		}
	}

	static GameObject Obj(string name, float x = 0, float y = 0, float size = 1, string layer = "Default") {
		var g = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
		g.transform.localPosition = new Vector3(x, y);
		// Renderer bounds and box extents both scale with localScale, so size sets the visible box
		// and the hit box together; z stays 1.
		g.transform.localScale = new Vector3(size, size, 1);
		return g;
	}

	// Keeps the object and its children out of the scene.
	static GameObject Prefab(GameObject g) {
		// Once off the object list, a prefab gets no Awake, Start or Update and is not killed by
		// the next load, but Instantiate can still copy it.
		Engine.objects.Remove(g);
		for (int i = 0; i < g.transform.childCount; i++) Prefab(g.transform.GetChild(i).gameObject);
		return g;
	}

	static T Add<T>(GameObject g, params string[] parts) where T : Component {
		// The named parts go on first, and then T; T is returned so callers can set its fields in
		// one expression.
		foreach (string part in parts) g.AddComponent(part);
		return g.AddComponent<T>();
	}

	static AudioSource Sound(GameObject g, string clip) {
		AudioSource source = g.AddComponent<AudioSource>();
		// The clip name is what AudioSource.Play writes after "[speakers] ", and the tests count
		// those lines.
		source.clip = new AudioClip { name = clip };
		return source;
	}

	static void BuildMenu() {
		MainMenuController menu = Add<MainMenuController>(Obj("Menu"));
		menu.connectedStates = new[] { Obj("Player 1 connected", 0, 1), Obj("Player 2 connected", 0, -1) };
		menu.nonConnectedStates = new[] { Obj("Player 1 not connected", 0, 1), Obj("Player 2 not connected", 0, -1) };
		menu.startButton = Obj("Press Start", 0, -3);
	}

	static void BuildMain() {
		GameObject camera = Obj("Main Camera");
		// Camera.main finds the camera by this tag; without it no renderer is ever seen, so
		// OnBecameInvisible never fires.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject explosion = Prefab(Obj("Explosion"));
		Add<Explosion>(explosion, "Animator").AnimationName = "Explode";
		// The animator reports Explode for 0.5 s after it wakes, and that limits how long each
		// explosion lasts.
		explosion.GetComponent<Animator>().state = "Explode";
		explosion.GetComponent<Animator>().length = 0.5f;
		// Enemy bullets go on the EnemyBullet layer, which Start sets to ignore Enemy, so they
		// pass through the ships that fire them.
		GameObject bullet = Bullet("Bullet", "Default", explosion), enemyBullet = Bullet("Enemy Bullet", "EnemyBullet", explosion);
		GameObject shadowBullet = Prefab(Obj("Shadow Bullet", 0, 0, 0.3f));
		Add<ShadowBullet>(shadowBullet, "BoxCollider2D", "Rigidbody2D", "Renderer").explosionPrefab = explosion;
		GameObject shadow = Prefab(Obj("Shadow Dragon"));
		DragonShadow dragon = Add<DragonShadow>(shadow, "BoxCollider2D", "Rigidbody2D", "Renderer");
		dragon.speed = 3;
		dragon.canonDistance = 1;
		dragon.explosionPrefab = explosion;
		dragon.bulletPrefab = bullet;

		GameObject controller = Obj("Game Controller");
		controller.tag = "GameController";
		GameManifest game = Add<GameManifest>(controller, "GamepadController");
		game.gameOverScreen = Obj("Game Over");
		game.gameOverLabel = Obj("Game Over Label");
		game.gameOverLabel.transform.parent = game.gameOverScreen.transform;
		game.gameOverLabel.AddComponent<UILabel>();
		// Hiding the screen also hides its label child, because activity is judged in the
		// hierarchy.
		game.gameOverScreen.SetActive(false);
		game.pauseScreen = Obj("Pause");
		game.pauseScreen.SetActive(false);
		game.enemyScoreLabel = Obj("Enemy Score", 0, 4.5f);
		game.enemyScoreLabel.AddComponent<UILabel>();
		game.players = new[] { Player(1, -4, bullet, shadowBullet, shadow, explosion), Player(2, 4, bullet, shadowBullet, shadow, explosion) };

		GameObject waves = Obj("Waves");
		waves.AddComponent<WaveManager>();
		// The arguments after the prefab are side, unit count, start delay and destruction before
		// the next wave; here three LightShips come from the left after 3 s.
		Wave(waves, Enemy<LightShip>("LightShip", 1, 1, 10, explosion, enemyBullet), 0, 3, 3, 60);
		Wave(waves, Enemy<LightShipOsc>("LightShipOsc", 1, 1, 10, explosion, enemyBullet), 2, 3, 2, 100);
		Wave(waves, Enemy<Zeppelin>("Zeppelin", 2, 5, 50, explosion, enemyBullet), 1, 2, 2, 100);
		Wave(waves, Enemy<Phoenix>("Phoenix", 0.8f, 2, 20, explosion), 3, 4, 2, 100);
		GameObject formation = Enemy<Phoenix>("Phoenix Formation", 1, 3, 50, explosion);
		for (int i = 0; i < 3; i++) {
			// Enemy makes each circle a prefab too, so parenting it keeps it out of the scene
			// along with its formation; the phases are 0, 2.1 and 4.2.
			GameObject circle = Enemy<PhoenixCircle>("Phoenix Circle", 0.5f, 1, 10, explosion);
			circle.transform.parent = formation.transform;
			circle.GetComponent<PhoenixCircle>().phase = i * 2.1f;
		}
		Wave(waves, formation, 1, 2, 2, 100);
		GameObject boss = Enemy<DarkDragon>("Dark Dragon", 3, 30, 500, explosion, enemyBullet);
		boss.GetComponent<DarkDragon>().shootSound = Sound(boss, "boss shot");
		Wave(waves, boss, 0, 1, 3, 100);

		GameObject music = Obj("Music");
		music.tag = "MusicController";
		MusicController musicController = Add<MusicController>(music, "AudioSource");
		musicController.mainMusic = new AudioClip { name = "main" };
		musicController.bossMusic = new AudioClip { name = "boss" };

		// All four walls start at the origin with size 1, and only sideIndex tells them apart
		// here.
		for (int side = 0; side < 4; side++) Add<ArenaWall>(Obj("Wall " + side, 0, 0, 1, "Wall"), "BoxCollider2D").sideIndex = side;
		foreach ((float x, float y) in new[] { (-16f, 0f), (16f, 0f), (0f, 12f), (0f, -12f) }) {
			GameObject zone = Obj("Death Zone", x, y, 1, "DeathZone");
			// Top and bottom zones (x 0) are 36 wide and 4 high, and side zones are 4 by 36; the
			// right zone at x 16 spans 14 to 18.
			zone.transform.localScale = new Vector3(x == 0 ? 36 : 4, x == 0 ? 4 : 36, 1);
			// As triggers, the zones send enter messages and never push what overlaps them.
			Add<DeathZone>(zone, "BoxCollider2D").GetComponent<BoxCollider2D>().isTrigger = true;
		}

		WaterBackground water = Obj("Water").AddComponent<WaterBackground>();
		water.speed = 0.005f;
		water.backgrounds = new[] { Obj("Water 1"), Obj("Water 2") };
		water.backgrounds[0].AddComponent<UISprite>();
		// The second background starts fully transparent.
		water.backgrounds[1].AddComponent<UISprite>().alpha = 0;

		GameObject collectible = Obj("Shadow Collectible", 0, 3, 0.5f, "Collectible");
		ShadowCollectible shadowCollectible = Add<ShadowCollectible>(collectible, "BoxCollider2D");
		collectible.GetComponent<BoxCollider2D>().isTrigger = true;
		shadowCollectible.startDelay = 5;
		shadowCollectible.explosionPrefab = explosion;
		shadowCollectible.gameManifest = game;
	}

	static GameObject Bullet(string name, string layer, GameObject explosion) {
		GameObject g = Prefab(Obj(name, 0, 0, 0.2f, layer));
		Add<Bullet>(g, "BoxCollider2D", "Rigidbody2D", "Renderer").explosionPrefab = explosion;
		return g;
	}

	// An enemy prefab; one that shoots gets the bullet, whose fields each such script has under the same names.
	static GameObject Enemy<T>(string name, float size, int hp, int score, GameObject explosion, GameObject bullet = null) where T : MonoBehaviour {
		GameObject g = Prefab(Obj(name, 0, 0, size, "Enemy"));
		// dynamic looks up bulletPrefab and canonDistance by name at run time; canonDistance takes
		// the enemy's size, such as 2 for the Zeppelin.
		dynamic behaviour = Add<T>(g, "Renderer");
		if (bullet != null) {
			behaviour.bulletPrefab = bullet;
			behaviour.canonDistance = size;
		}
		// GenericEnemy is not added here, so this lookup depends on T's addition leaving one on
		// the object.
		GenericEnemy enemy = g.GetComponent<GenericEnemy>();
		enemy.speed = 2;
		enemy.HP = hp;
		enemy.scoreValue = score;
		enemy.explosionPrefab = explosion;
		return g;
	}

	// A wave of the prefab from one side (0 left, 1 right, 2 top, 3 bottom).
	static void Wave(GameObject waves, GameObject prefab, int side, int count, float startDelay, float destruction) {
		// The generator is named after its prefab plus " Wave", and the tests find prefabs through
		// that name.
		GameObject g = Obj(prefab.name + " Wave");
		g.transform.parent = waves.transform;
		WaveGenerator wave = g.AddComponent<WaveGenerator>();
		wave.prefab = prefab;
		wave.sideIndex = side;
		wave.nbUnitsLeft = count;
		wave.startDelay = startDelay;
		wave.destructionBeforeNextWave = destruction;
	}

	static GameObject Player(int id, float x, GameObject bullet, GameObject shadowBullet, GameObject shadow, GameObject explosion) {
		// Each player gets its own layer, Player1 or Player2, which the collision matrix set up in
		// Start uses.
		GameObject g = Obj("Player " + id, x, 0, 1, "Player" + id);
		PlayerManifest manifest = g.AddComponent<PlayerManifest>();
		manifest._ID = id;
		manifest.shadowPrefab = shadow;
		manifest.scoreLabel = Obj("Player " + id + " Score", x, 4.5f).AddComponent<UILabel>();
		manifest.HPBar = Obj("Player " + id + " HP", x, 4).AddComponent<UISprite>();
		// 100 is the full bar.
		manifest.HPBar.width = 100;
		manifest.upArrow = Arrow("Player " + id + " Up", x + 1);
		// Both arrows sit at the same spot, one unit right of the player and at height 4.5.
		manifest.downArrow = Arrow("Player " + id + " Down", x + 1);
		PlayerCollisions collisions = g.AddComponent<PlayerCollisions>();
		collisions.explosionPrefab = explosion;
		collisions.explosionSound = Sound(g, "explosion");
		collisions.laughSound = Sound(g, "laugh");
		PlayerShoot shoot = Add<PlayerShoot>(g, "PlayerMovement", "Animator", "BoxCollider2D", "Rigidbody2D", "Renderer");
		shoot.canonDistance = 1;
		shoot.bulletPrefab = bullet;
		shoot.shadowBulletPrefab = shadowBullet;
		shoot.shootSound = Sound(g, "shoot");
		GameObject bar = Obj("Player " + id + " Health Bar");
		// 50 pixels is the full bar width.
		bar.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 50, 5);
		bar.AddComponent<HealthBar>().target = g;
		return g;
	}

	static GameObject Arrow(string name, float x) {
		GameObject g = Obj(name, x, 4.5f);
		g.AddComponent<UISprite>().alpha = 0;
		// The arrow starts hidden and its fade stays off until enabled, since TweenAlpha only
		// updates while enabled.
		g.AddComponent<TweenAlpha>().enabled = false;
		return g;
	}
}

/*
 * Spawns copies of a prefab just outside one edge of the camera's view and sets each copy moving
 * inward, at random intervals between minDelay and maxDelay. Spawning starts through
 * StartGenerator, called by a timed Invoke from Start for loop or independent generators, or by
 * WaveManager. Without loop it stops after nbUnitsLeft spawns, and WaveIsOver compares nbAlive
 * against the starting count.
 */
using UnityEngine;

public class WaveGenerator : MonoBehaviour {

	public string[] sideOptions = {"Left", "Right", "Top", "Bottom"};
	public int sideIndex;
	public float nbUnitsLeft = 10;
	public GameObject prefab;
	public bool independent;
	public bool loop;
	public float minDelay = 1.0f;
	public float maxDelay = 2.0f;
	public float startDelay;

	public float destructionBeforeNextWave;
	public int generatorID;
	public float nbAlive;

	private float lastPop;
	private bool generating = false;
	
	private Vector2 arenaSize;
	private float nbUnitsTotal;


	void Awake () {
		Vector3 tempPosition = new Vector3(Screen.width, Screen.height, 0);
		// Converts the screen's top-right corner to world space; the spawn code mirrors it with
		// negated values, using it as the arena's half-width and half-height.
		arenaSize = Camera.main.ScreenToWorldPoint(tempPosition);
		// Backdating lastPop by maxDelay lets the first spawn happen on the first generating
		// frame, since the elapsed time already exceeds any drawn delay.
		lastPop = Time.time - maxDelay;

		// Keeps the starting count so WaveIsOver can use a ratio after nbUnitsLeft has been
		// counted down.
		nbUnitsTotal = nbUnitsLeft;
		nbAlive = nbUnitsTotal;
	}

	void Start () {
		if (loop || independent) {
			Invoke("StartGenerator", startDelay);
		}
	}
	
	void Update () {
		RunGenerator();
	}

	public void StartGenerator() {
		generating = true;
	}

	public bool WaveIsOver() {
		// Example: with 10 units and destructionBeforeNextWave 70, the wave is over once nbAlive /
		// 10 <= 0.3, that is at 3 or fewer alive.
		if ((nbAlive / nbUnitsTotal) <= 1 - (destructionBeforeNextWave / 100)) {
			return true;
		} else {
			return false;
		}
	}



	private void RunGenerator() {
		if (generating == true) {
			float delay = Random.Range(minDelay, maxDelay);
			float genX, genY;

			if (Time.time - lastPop > delay) {

				// Extents are half the prefab's renderer size; adding them to the arena edge
				// places each object fully off-screen.
				Vector3 prefabSize = prefab.gameObject.renderer.bounds.extents;
				GameObject obj = Instantiate(prefab) as GameObject;
				GeneratedObject target = obj.AddComponent("GeneratedObject") as GeneratedObject;
				target.generator = this;

				// Any sideIndex outside 0 to 3 still instantiates the object but leaves its
				// position and direction unset by this code.
				switch (sideIndex) {
				case 0: // LEFT

					genY = Random.Range(-arenaSize.y, arenaSize.y);

					obj.transform.position = new Vector3((arenaSize.x + prefabSize.x) * -1, genY, prefab.transform.position.z);
					target.direction = new Vector2(1, 0);
					break;
				case 1: // RIGHT
					genY = Random.Range(-arenaSize.y, arenaSize.y);

					obj.transform.position = new Vector3((arenaSize.x + prefabSize.x), genY, prefab.transform.position.z);
					target.direction = new Vector2(-1, 0);
					break;
				case 2: // UP
					genX = Random.Range(-arenaSize.x, arenaSize.x);

					obj.transform.position = new Vector3(genX, (arenaSize.y + prefabSize.y), prefab.transform.position.z);
					target.direction = new Vector2(0, -1);
					break;
				case 3: // DOWN
					genX = Random.Range(-arenaSize.x, arenaSize.x);

					obj.transform.position = new Vector3(genX, (arenaSize.y + prefabSize.y) * -1, prefab.transform.position.z);
					target.direction = new Vector2(0, 1);
					break;
				default:
					break;
				}

				lastPop = Time.time;

				// Looping generators never count down, so they keep spawning.
				if (!loop) {
					nbUnitsLeft--;

					if (nbUnitsLeft <= 0) {
						generating = false;
					}
				}
			}
		}
	}

}

/*
 * Runs the child wave generators one after another in child order: each starts after its own
 * startDelay, and the next begins once the current one's WaveIsOver is true. After the last wave
 * the manager disables itself and can call GameOver on the GameController.
 */
using UnityEngine;

public class WaveManager : MonoBehaviour {

	public bool launchGameOverAtEnd = true;

	[HideInInspector]
	public string generatorName = "Wave Generator";

	// Each wave has a WaveGenerator component
	public GameObject[] waves;

	private int activeWaveID;
	private WaveGenerator activeWave;

	void Awake () {
		waves = new GameObject[transform.childCount];
		for (int i = 0; i < waves.Length; ++i) {
			waves[i] = transform.GetChild(i).gameObject;
			waves[i].GetComponent<WaveGenerator>().generatorID = i;
		}
	}
	
	void Start () {
		StartWave(0);
	}
	
	void Update () {
		if (activeWave.WaveIsOver()) {
			StartWave(activeWaveID + 1);
		}
	}

	private void StartWave(int id) {
		activeWaveID = id;
		if (activeWaveID < waves.Length) {
			activeWave = waves[activeWaveID].GetComponent<WaveGenerator>();
			activeWave.Invoke("StartGenerator", activeWave.startDelay);
		} else {
			// Disabling stops Update, so the finished last wave is not checked again.
			enabled = false;
			if (launchGameOverAtEnd) {
				GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
				gameController.GetComponent<GameManifest>().GameOver();
			}
		}
	}
}

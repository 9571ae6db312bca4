using UnityEngine;

public class HealthBar : MonoBehaviour {

	public GameObject target;
	
	public int maxHP = 5;
	private int _hitPoints;

	private Rect pixelInset;
	private float oneBarWidth;

	// A HP value must be setted through this method
	public int Hitpoints {
		get { return _hitPoints; }
		set { _hitPoints = value; }
	}

	void Awake () {
		Hitpoints = maxHP;
	}

	void Start () {
		pixelInset = guiTexture.pixelInset;
		// Width of one hit point, e.g. a 100 px bar with maxHP 5 gives 20 px per point.
		oneBarWidth = pixelInset.width / maxHP;
	}

	void Update () {
		Vector3 v3Pos = target.transform.position;

		// Put HealthBar on top of the target
		v3Pos = Camera.main.WorldToViewportPoint(v3Pos);

		// Viewport coordinates are what the GUITexture position uses.
		transform.position = v3Pos;
	}

	public void ChangeHP(int value) {
		// Negative values remove HP; the bar width follows Hitpoints.
		Hitpoints += value;

		pixelInset = new Rect(pixelInset.x, pixelInset.y, oneBarWidth * Hitpoints, pixelInset.height);
		guiTexture.pixelInset = pixelInset;
	}
}

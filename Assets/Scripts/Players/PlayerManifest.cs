using UnityEngine;

public class PlayerManifest : MonoBehaviour {

	public int startHP = 5;
	public int meleeDamage = 1;

	public UILabel scoreLabel;
	public UISprite HPBar;

	public GameObject shadowPrefab;

	public GameObject downArrow;
	public GameObject upArrow;

	private int score;
	private int _HP;

	private int HPBarSize;

	public int _ID = 1;

	// The ID must be defined through this method
	public int ID { 
		get { return _ID; }
		set { _ID = value; }
	}

	// A Score value must be setted through this method
	public int Score { 
		get { return score; }
		set { score = value; }
	}

	// A HP value must be setted through this method
	public int HP { 
		get { return _HP; }
		set { _HP = value; }
	}


	void Awake () {
		HP = startHP;
		// The designed width is taken as the full-HP width before Update starts resizing it.
		HPBarSize = HPBar.width;
	}

	void Update () {
		scoreLabel.text = Score.ToString();
		// Integer division: a 102 px bar with startHP 5 gives 20 per point, so full HP shows 100.
		HPBar.width = HP * (HPBarSize / startHP);
	}

	public void AddScore(int value) {
		Score += value;
		// Alpha and tween are reset before enabling, so the arrow fades again from full on every
		// change.
		upArrow.GetComponent<UISprite>().alpha = 1; 
		upArrow.GetComponent<TweenAlpha>().ResetToBeginning();
		upArrow.GetComponent<TweenAlpha>().enabled = true;
	}

	public void RemoveScore(int value) {
		Score -= value;
		downArrow.GetComponent<UISprite>().alpha = 1; 
		downArrow.GetComponent<TweenAlpha>().ResetToBeginning();
		downArrow.GetComponent<TweenAlpha>().enabled = true;
	}


}

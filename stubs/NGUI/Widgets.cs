// Stand-in for NGUI's widgets (UILabel, UISprite) and its TweenAlpha, with the members the game's scripts call.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UISprite : MonoBehaviour {
	public int width;
	public Color color = new Color(1, 1, 1, 1);
	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

// While enabled, fades its sprite's alpha from 1 to 0 over its duration, then disables itself.
public class TweenAlpha : MonoBehaviour {
	public float duration = 1;
	float elapsed;

	public void ResetToBeginning() { elapsed = 0; }

	void Update() {
		elapsed += Time.deltaTime;
		GetComponent<UISprite>().alpha = elapsed < duration ? 1 - elapsed / duration : 0;
		if (elapsed >= duration) enabled = false;
	}
}

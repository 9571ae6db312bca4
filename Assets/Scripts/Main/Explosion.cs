/*
 * Scales the explosion uniformly and destroys it once its Animator's base layer leaves the state
 * named AnimationName.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {

	public string AnimationName;

	public void SetSize(float size) {
		transform.localScale = new Vector3(size, size, size);
	}

	void Update () {
		AnimatorStateInfo currentState = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0); 

		if (!currentState.IsName(AnimationName)) {
			Destroy(gameObject);
		}
	}

}

/*
 * Lazily supplies one shared T: an existing scene object is found first, otherwise a new
 * GameObject carrying T is created.
 */
using UnityEngine;

public class SingleBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static private T instance_;

	public static T instance{
		get {
			// Unity's null check also treats a destroyed instance as null, so it gets replaced.
			if( instance_ == null){
				instance_ = Object.FindObjectOfType( typeof(T) ) as T;
			}
			
			if( instance_ == null ){
				GameObject single = new GameObject( "_SingleBehaviour_<"+typeof(T).ToString()+">" );
				
				instance_ = single.AddComponent<T>();
			}
			
			return instance_;
		}
	}
}

/*
 * Keeps only the first instance alive across scene loads and destroys later ones.
 */
using UnityEngine;

public class DontDestoryOnLoad : MonoBehaviour {

	static bool spawned = false; 

	void Awake(){
		if (!spawned) {
			spawned = true;
			DontDestroyOnLoad (gameObject);
		} else {
			DestroyImmediate (gameObject);		
		}
	}
}

/*
 * Additively loads the player_instance scene on Awake, keeping the current scene loaded.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class TryLvl : MonoBehaviour
{
	public TryLvl() {}
	
	private void Awake() {
		SceneManager.LoadSceneAsync("player_instance", LoadSceneMode.Additive);
	}
}

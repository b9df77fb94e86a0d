/*
 * Logs a message when no microphone is found, then loads the loading scene.
 */
using UnityEngine;
using MoreMountains.Tools;

//landing screen
namespace MoreMountains.CorgiEngine{
	public class StartScreen : MonoBehaviour{
		protected virtual void Start(){
			if(Microphone.devices.Length == 0){
				Debug.Log("No Microphone");
			}
			// Loading happens either way, since the microphone check above only logs.
			UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
		}
	}
}

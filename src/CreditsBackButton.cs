/*
 * Loads the scene named MainMenu when DoIt is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsBackButton : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
	}

	public void DoIt()
	{
		// The scene must be listed in the build settings to load by name.
		Application.LoadLevel("MainMenu");
	}
}

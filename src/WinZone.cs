/*
 * Trigger zone that finishes a level once both characters, tagged Richard and Nick on layer 8, are
 * inside it at the same time. Each character entering calls Lamp.DecreaseActivity once and plays
 * the lamp sound, and leaving undoes that with IncreaseActivity. When both flags are set, the zone
 * fades out and loads LevelSettings.NextLevel. Update watches the Player and reloads the current
 * level if one character dies. The fulfilled flag stops all later trigger handling and any second
 * level load.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class WinZone : MonoBehaviour
{
	private const string				RichardTag = "Richard";
	private const string				NickTag = "Nick";
	public Lamp							Lamp;
	
	private Player						player;
	private bool						richardDetected;
	private bool						nickDetected;
	private bool						fulfilled;
	
	private AudioClip					lampSound;
	
	void Start()
	{
		lampSound = Resources.Load<AudioClip>("LampSound");
		if(lampSound == null)
		{
			Debug.LogError("No LampSound found");
		}
	}
	
	public void SetHeight( int height )
	{
		// The width stays fixed at 5; only the height varies.
		GetComponent<BoxCollider2D>().size = new Vector2(5, height);
	}

	void Update()
	{
		if(player == null)
		{
			player = Function.GetClassFromScene<Player>();
			// Returning here means the death check starts on the next frame.
			return;
		}
		if(player.OneCharacterDead() && !fulfilled)
		{
			GameOver();
		}
	}

	void GameOver()
	{
		Debug.Log("HAHA");
		// Setting this first stops Update from starting the reload coroutine again on every later
		// frame.
		fulfilled = true;
		StartCoroutine(DoLevelLoad(Application.loadedLevelName));
	}

	public IEnumerator DoLevelLoad( string lvl )
	{
		// Waits until the fade-out finishes before the level switch.
		yield return StartCoroutine(Function.GetClassFromScene<Fader>().FadeOutAsync());
		Application.LoadLevel(lvl);
	}

	void OnTriggerEnter2D( Collider2D other )
	{
		if(fulfilled)
		{
			return;
		}
		// if other is player layer
		if(other.gameObject.layer == 8)
		{
			if(other.gameObject.tag == RichardTag)
			{
				// The flag keeps a repeated enter event from calling DecreaseActivity twice.
				if(!richardDetected)
				{
					Lamp.DecreaseActivity(false);
					AudioSource.PlayClipAtPoint(lampSound, Vector3.zero);
				}
				richardDetected = true;
			}
			if(other.gameObject.tag == NickTag)
			{
				if(!nickDetected)
				{
					Lamp.DecreaseActivity(false);
					AudioSource.PlayClipAtPoint(lampSound, Vector3.zero);
				}
				nickDetected = true;
			}
			// Both flags must still be set, so a character who left must re-enter.
			if(richardDetected && nickDetected)
			{
				fulfilled = true;
				StartCoroutine(DoLevelLoad(Function.GetClassFromScene<LevelSettings>().NextLevel));
			}
		}	
	}
	
	void OnTriggerExit2D( Collider2D other )
	{
		if(fulfilled)
		{
			return;
		}
		// if other is player layer
		if(other.gameObject.layer == 8)
		{
			if(other.gameObject.tag == RichardTag)
			{
				if(richardDetected)
				{
					Lamp.IncreaseActivity(false);
				}
				richardDetected = false;
			}
			if(other.gameObject.tag == NickTag)
			{
				if(nickDetected)
				{
					Lamp.IncreaseActivity(false);
				}
				nickDetected = false;
			}
		}
	}
}

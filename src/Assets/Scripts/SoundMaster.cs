/*
 * Plays one-shot effects and switches songs on the main camera's AudioSource, taking both kinds of
 * clip from the single sound array.
 */
using UnityEngine;

public class SoundMaster : MonoBehaviour {
	
	public AudioSource songSrc;
	public AudioClip[] sound;
	

	// Use this for initialization
	void Awake () {

		songSrc = Camera.main.GetComponent<AudioSource>();
	}

	public void PlaySoundEffect(int soundNum){
		
		// PlayClipAtPoint uses its own temporary source, so effects never interrupt songSrc.
		AudioSource.PlayClipAtPoint(sound[soundNum], Vector3.zero);
	}

	public void ChangeSong(int songNum){

		if(songNum == 1){
			
			songSrc.clip = sound[7];
			
		}else{
			
			songSrc.clip = sound[8];
		}

		songSrc.Play();
	}
}

/*
 * Plays the sfxClips entry with a given name on this object's AudioSource.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioClip[] sfxClips;

	void Awake()
	{
		Instance = this;
	}

	public void PlaySFX(string clipName)
	{
		GetComponent<AudioSource>().PlayOneShot(Array.Find(sfxClips, clip => clip.name == clipName));
	}
}

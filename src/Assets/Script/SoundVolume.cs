/*
 * Serializable volume settings: each level defaults to 1 and mute to off, and Init restores those
 * defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundVolume
{
	public bool Mute;
	public float BGM;
	public float Voice;
	public float SE;
	
	public SoundVolume()
	{
		BGM = 1.0f;
		Voice = 1.0f;
		SE = 1.0f;
		Mute = false;
	}
	
	public void Init()
	{
		BGM = 1.0f;
		Voice = 1.0f;
		SE = 1.0f;
		Mute = false;
	}
}

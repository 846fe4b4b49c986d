/*
 * Keeps one audio player alive across scenes, with a looping BGM source and pools of 16
 * sound-effect and 16 voice sources added in Awake. Instance finds the object lazily. Play calls
 * return early while sound is off or the index is out of range. Each sound effect can start at
 * most once per frame, because LateUpdate clears its flags.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	// -------------------- Sound Enum --------------------
	public enum SEID
	{
		BUTTONON=0,
		BUTTONRETURN,
		GAMEOVER,
		CLEAR,
		HIT,
		MISS,
		HINT,
	}
	private bool isSoundOff;
	// -------------------- Singleton --------------------
	protected static SoundManager instance;
	
	// -------------------- Sound Manager --------------------
	// public member

	public SoundVolume volume = new SoundVolume();
	// private member
	private AudioSource BGMsource;
	public AudioClip[] BGM;
	public AudioClip[] SE;
	public AudioClip[] Voice;
	/// <summary>
	/// When all 16 are busy, PlaySE drops the sound.
	/// </summary>
	private AudioSource[] SEsources = new AudioSource[16];
	private AudioSource[] VoiceSources = new AudioSource[16];
	bool[] isPlayingClip;

	public static SoundManager Instance
	{
		get
		{
			if(instance == null)
			{
				// Found on first access; if none exists, it logs an error and returns null.
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
				if(instance == null)
				{
					Debug.LogError("SoundManager Instance Error");
				}
			}
			return instance;
		}
	}
	
	// ---------- Main Routine ----------//
	private void Awake()
	{


		// More than one tagged object means an earlier one already persists, so this copy is
		// removed.
		GameObject[] soundmanager = GameObject.FindGameObjectsWithTag("SoundManager");
		if(soundmanager.Length > 1)		// this is second....delete
		{
			Destroy(gameObject);
		}else{
			DontDestroyOnLoad(gameObject);		// BGM continue....
		}

		
		BGMsource = gameObject.AddComponent<AudioSource>();
		BGMsource.loop = true;

		for(int i=0; i<SEsources.Length; i++){
			SEsources[i] = gameObject.AddComponent<AudioSource>();
		}
		for(int i=0; i<VoiceSources.Length; i++){
			VoiceSources[i] = gameObject.AddComponent<AudioSource>();
		}

		int clipnum = SE.Length;
		isPlayingClip = new bool[clipnum];
	}

	private void Update(){

		
	}

	/// <summary>
	/// Clearing the flags here means two PlaySE calls for the same clip in one frame start just one
	/// source.
	/// </summary>
	private void LateUpdate(){
		for (int i = 0; i < isPlayingClip.Length; i++) {
			isPlayingClip[i] = false;			
		}
	}
		

	// ---------- Publi Functions ----------//

	public void PlayBGM (int index)
	{
		if(isSoundOff){
			return;
		}
		
		if(0 > index || BGM.Length <= index)
			return;
		
		// If the same clip is already loaded, it keeps playing instead of restarting, and the
		// volume is not reapplied.
		if(BGMsource.clip == BGM[index])
			return;
		
		BGMsource.volume = volume.BGM;
		BGMsource.Stop();
		BGMsource.clip = BGM[index];
		BGMsource.Play();
	}
	
	public void StopBGM ()
	{
		BGMsource.Stop();
		BGMsource.clip = null;
	}
	
	public void PlaySE(int index)
	{
		if(isSoundOff){
			return;
		}

		if(0 > index || SE.Length <= index)
			return;

		// an efficient deterrent against sound being phasing
		if (isPlayingClip[index]) {
			return;
		} else {
			isPlayingClip[index] = true;
		}
		
		foreach(AudioSource source in SEsources){
			if(!source.isPlaying){
				source.clip = SE[index];
				source.Play();
				return;
			}
		}
		
	}

	public void StopSE()
	{
		foreach(AudioSource source in SEsources){
			source.Stop();
			source.clip = null;
		}
	}
	
	public void PlayVoice(int index)
	{	
		if(isSoundOff){
			return;
		}

		if(0 > index || Voice.Length <= index)
			return;
		
		foreach(AudioSource source in VoiceSources){
			if(!source.isPlaying){
				source.clip = Voice[index];
				source.Play();
				return;
			}
		}
		
	}
	
	public void StopVoice()
	{
		foreach(AudioSource source in VoiceSources){
			source.Stop();
			source.clip = null;
		}
	}

	/// <summary>
	/// Adds to the current volume and returns the result.
	/// </summary>
	public float ChangeBGMVolumePlus(float volumePlus){
		BGMsource.volume += volumePlus;
		return BGMsource.volume;
	}

	public void ChangeBGMVolume(float volume){
		BGMsource.volume = volume;		
	}

	public void ChangeSoundOnOff(bool isOn){
		// Does nothing when already in the requested state; switching either way stops all sound,
		// and nothing here restarts BGM.
		if(!isSoundOff == isOn){
			return;
		}

		isSoundOff = !isOn;

		StopBGM();
		StopSE();
		StopVoice();
	}

}

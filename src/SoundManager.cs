/*
 * Plays the game's FMOD audio through one persistent SoundManager reached via Instance. One-shot
 * effects fire at the manager's own position from event paths set in the Inspector. The map
 * movement and slide loops each keep one event instance guarded by an on flag, so repeated Start
 * calls create nothing until the matching Stop releases it. Music is tracked as an index in
 * musicPlays (0 menu, 1 map, 2 gameplay): StartMusic picks the event from musicToPlay, and
 * StopMusic stops whichever index musicPlays last recorded. Muting acts on the MUSIC and SFX buses
 * fetched in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FMODUnity;
using FMOD;
using FMOD.Studio;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Handles for the looping and music events. Each is created on start, and a stop that releases
	/// it also clears it, so isValid tells whether a live instance is still held.
	/// </summary>
	private FMOD.Studio.EventInstance BunnyMovement;
	private FMOD.Studio.EventInstance BunnyMovementMap;
	private FMOD.Studio.EventInstance BunnySlide;
	private FMOD.Studio.EventInstance Music_intro;
	private FMOD.Studio.EventInstance Music_map;
	private FMOD.Studio.EventInstance Music_stageI;

	/// <summary>
	/// Index of the music last started: 0 menu, 1 map, 2 gameplay, -1 before any. StopMusic
	/// switches on it, so -1 stops nothing.
	/// </summary>
	[HideInInspector]
	public int musicPlays = -1;

	/// <summary>
	/// True from a Start call until the matching Stop actually stops and releases the loop; while
	/// true, further Start calls do nothing.
	/// </summary>
	private bool movementSoundON = false;
	private bool movementMapSoundON = false;
	private bool slideSoundON = false;

	/// <summary>
	/// Set to 1 once the bus handle has been fetched. Awake sets both, so the lazy fetch in
	/// MuteMusic and MuteSFX runs only if muting is called before Awake.
	/// </summary>
	private int busmloaded = 0;
	private int bussloaded = 0;

	/// <summary>
	/// Chosen by callers before StartMusic; any value other than 0, 1 or 2 makes StartMusic start
	/// nothing.
	/// </summary>
	[HideInInspector]
	public int musicToPlay = -1;
	private FMOD.Studio.Bus musicBus;
	private FMOD.Studio.Bus sfxBus;

	private static SoundManager instance = null;

	/// <summary>
	/// FMOD event paths picked in the Inspector; each sound method below plays one of them.
	/// </summary>
	[EventRef]
	public string s_ui_button;
	[EventRef]
	public string s_player_jump1;
	[EventRef]
	public string s_player_jump2;
	[EventRef]
	public string s_collect_carrot;
	[EventRef]
	public string s_collect_star;
	[EventRef]
	public string s_collect_coin;
	[EventRef]
	public string s_animation_cage;
	[EventRef]
	public string s_player_death;
	[EventRef]
	public string s_level_end;
	[EventRef]
	public string s_enemy_death;
	[EventRef]
	public string s_counter_coin;
	[EventRef]
	public string s_drop_counter_coin;
	[EventRef]
	public string s_counter_icon;
	[EventRef]
	public string s_drop_counter_icon;
	[EventRef]
	public string m_music_menu;
	[EventRef]
	public string m_music_maps;
	[EventRef]
	public string m_music_gameplay;
	[EventRef]
	public string s_scene_transition_in;
	[EventRef]
	public string s_scene_transition_out;
	[EventRef]
	public string s_scene_transition2_in;
	[EventRef]
	public string s_scene_transition2_out;
	[EventRef]
	public string s_player_turn;
	[EventRef]
	public string s_checkpoint;
	[EventRef]
	public string s_tutorial_sign;
	[EventRef]
	public string s_portal;
	[EventRef]
	public string s_spring;
	[EventRef]
	public string s_lever;
	[EventRef]
	public string s_ui_stars_fill_up;
	[EventRef]
	public string s_bumper;
	[EventRef]
	public string s_map_pickLevel;
	[EventRef]
	public string s_player_movement_map;
	[EventRef]
	public string s_player_slide;

	public float musicStartDelay = 0.1f;

	/// <summary>
	/// Returns null until some SoundManager has run Awake.
	/// </summary>
	public static SoundManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// The first SoundManager to wake becomes the instance, and later ones destroy their
	/// GameObject. The bus lookups below still run on a duplicate, because Destroy takes effect at
	/// the end of the frame.
	/// </summary>
	private void Awake()
    {
		//SINGLETON PATTERN
		if (instance == null) instance = this;
		else if (instance != this) Destroy(gameObject);

		//Load buses
		musicBus = RuntimeManager.GetBus("bus:/MUSIC");
		sfxBus = RuntimeManager.GetBus("bus:/SFX");
		busmloaded = 1;
		bussloaded = 1;
	}

    void Start()
    {
		// Keeps the manager, and any loop or music instance it holds, alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
    }

	#region UI

	public void ButtonSound()
    {
		RuntimeManager.PlayOneShot(s_ui_button, this.transform.position);
	}
	#endregion

	#region Sounds

	/// <summary>
	/// Plays the first jump sound and silences BunnyJump2Sound for 0.1 s. Each call starts its own
	/// timer, so with jumps at 0 s and 0.05 s the first timer turns jump 2 back on at 0.1 s, not at
	/// 0.15 s.
	/// </summary>
	public void BunnyJumpSound()
	{
		RuntimeManager.PlayOneShot(s_player_jump1, this.transform.position);
		jump2SoundActive = false;
		StartCoroutine(SetJump2SoundActive());
	}

	private IEnumerator SetJump2SoundActive()
    {
		yield return new WaitForSeconds(0.1f);

		jump2SoundActive = true;
	}

	/// <summary>
	/// Starts true, so a second-jump sound before any first jump still plays.
	/// </summary>
	private bool jump2SoundActive = true;
	public void BunnyJump2Sound()
    {
		if (jump2SoundActive)
		{
			RuntimeManager.PlayOneShot(s_player_jump2, this.transform.position);
		}
    }

	/// <summary>
	/// Each one-shot method plays one event at the manager's position and keeps no handle, so the
	/// sound cannot be stopped early; only StopAllEvents on the music bus or muting the SFX bus can
	/// affect it.
	/// </summary>
	public void CollectCarrotSound()
	{
		RuntimeManager.PlayOneShot(s_collect_carrot, this.transform.position);
	}

	public void CollectCoinSound()
	{
		RuntimeManager.PlayOneShot(s_collect_coin, this.transform.position);
	}

	public void CollectStarSound()
	{
		RuntimeManager.PlayOneShot(s_collect_star, this.transform.position);
	}

	public void CageAnimSound()
	{
		RuntimeManager.PlayOneShot(s_animation_cage, this.transform.position);
	}


	public void BunnyDeathSound()
	{
		RuntimeManager.PlayOneShot(s_player_death, this.transform.position);
	}

	public void LevelFinishSound()
	{
		RuntimeManager.PlayOneShot(s_level_end, this.transform.position);
	}

	public void EnemyKillSound()
	{
		RuntimeManager.PlayOneShot(s_enemy_death, this.transform.position);
	}

	public void CoinsAddSound()
	{
		RuntimeManager.PlayOneShot(s_counter_coin, this.transform.position);
	}

	public void CoinsDropSound()
	{
		RuntimeManager.PlayOneShot(s_drop_counter_coin, this.transform.position);
	}

	public void OtherIconAddSound()
	{
		RuntimeManager.PlayOneShot(s_counter_icon, this.transform.position);
	}

	public void OtherIconDropSound()
	{
		RuntimeManager.PlayOneShot(s_drop_counter_icon, this.transform.position);
	}

	/// <summary>
	/// The 2 variants play separate events and otherwise behave exactly like the first pair.
	/// </summary>
	public void SceneTransitionInSound()
	{
		RuntimeManager.PlayOneShot(s_scene_transition_in, this.transform.position);
	}
	public void SceneTransitionOutSound()
	{
		RuntimeManager.PlayOneShot(s_scene_transition_out, this.transform.position);
	}
	public void SceneTransition2InSound()
	{
		RuntimeManager.PlayOneShot(s_scene_transition2_in, this.transform.position);
	}
	public void SceneTransition2OutSound()
	{
		RuntimeManager.PlayOneShot(s_scene_transition2_out, this.transform.position);
	}

	public void BunnyTurnSound()
	{
		RuntimeManager.PlayOneShot(s_player_turn, this.transform.position);
	}

	public void CheckpointSound()
	{
		RuntimeManager.PlayOneShot(s_checkpoint, this.transform.position);
	}

	public void TutorialSignSound()
	{
		RuntimeManager.PlayOneShot(s_tutorial_sign, this.transform.position);
	}

	public void PortalSound()
	{
		RuntimeManager.PlayOneShot(s_portal, this.transform.position);
	}
	public void SpringSound()
	{
		RuntimeManager.PlayOneShot(s_spring, this.transform.position);
	}
	public void BumperSound()
	{
		RuntimeManager.PlayOneShot(s_bumper, this.transform.position);
	}

	public void LeverSound()
	{
		RuntimeManager.PlayOneShot(s_lever, this.transform.position);
	}

	public void StarsFillUpSound()
    {
		RuntimeManager.PlayOneShot(s_ui_stars_fill_up, this.transform.position);
	}

	public void PickLevel()
    {
		RuntimeManager.PlayOneShot(s_map_pickLevel, this.transform.position);
	}

#endregion


#region Movement Sounds

	/// <summary>
	/// Creates and starts the map movement loop only when no loop is held. A Start after a
	/// completed Stop creates a fresh instance.
	/// </summary>
	public void StartBunnyMovementSound_Map()
    {
		if (!movementMapSoundON)
		{
			movementMapSoundON = true;
			BunnyMovementMap = RuntimeManager.CreateInstance(s_player_movement_map);
			BunnyMovementMap.start();
			var playbackState = BunnyMovementMap.start();
		}
	}

	public void StopBunnyMovementSound_Map()
    {
        PLAYBACK_STATE playbackState;
		// An invalid handle, as before any Start or after a completed Stop, makes this a no-op.
		if (BunnyMovementMap.isValid())
		{
			BunnyMovementMap.getPlaybackState(out playbackState);
			// A starting or playing instance is stopped and released; a stopped one keeps its
			// handle and the flag stays true, so Start will not create a new one.
			if(playbackState != PLAYBACK_STATE.STOPPED)
            {
				BunnyMovementMap.stop(STOP_MODE.IMMEDIATE);
				var stopState = BunnyMovementMap.stop(STOP_MODE.IMMEDIATE);
				// Release frees the instance once it is stopped. ClearHandle then makes isValid
				// false, so the next Stop is skipped and the next Start creates anew.
				BunnyMovementMap.release();
				BunnyMovementMap.clearHandle();
				movementMapSoundON = false;
			}		
		}
	}

	/// <summary>
	/// Same flag-guarded pattern as the map movement loop, for the slide event.
	/// </summary>
	public void StartBunnySlideSound()
	{
		if (!slideSoundON)
		{
			slideSoundON = true;
			BunnySlide = RuntimeManager.CreateInstance(s_player_slide);
			BunnySlide.start();
			var playbackState = BunnySlide.start();
		}
	}

	public void StopBunnySlideSound()
	{
		PLAYBACK_STATE playbackState;
		// Mirrors StopBunnyMovementSound_Map: a stopped but unreleased slide instance keeps
		// slideSoundON true and blocks StartBunnySlideSound.
		if (BunnySlide.isValid())
		{
			BunnySlide.getPlaybackState(out playbackState);
			if (playbackState != PLAYBACK_STATE.STOPPED)
			{
				BunnySlide.stop(STOP_MODE.IMMEDIATE);
				var stopState = BunnySlide.stop(STOP_MODE.IMMEDIATE);
				BunnySlide.release();
				BunnySlide.clearHandle();
				slideSoundON = false;
			}
		}
	}

	#endregion

	#region Music commands

	/// <summary>
	/// Records index 0 so StopMusic later targets this track. Each call creates a new instance and
	/// overwrites the handle in Music_intro.
	/// </summary>
	public void StartIntroMusic()
	{
		musicPlays = 0;
		Music_intro = RuntimeManager.CreateInstance(m_music_menu);
		Music_intro.start();
		var playbackState = Music_intro.start();
	}

	public void StartMapMusic()
	{
		musicPlays = 1;
		Music_map = RuntimeManager.CreateInstance(m_music_maps);
		Music_map.start();
		var playbackState = Music_map.start();
	}

	public void StartStageMusic()
	{
		musicPlays = 2;
		Music_stageI = RuntimeManager.CreateInstance(m_music_gameplay);
		Music_stageI.start();
		var playbackState = Music_stageI.start();
	}


	/// <summary>
	/// Only a PLAYING instance is stopped and released. One still in another state, such as
	/// STARTING, keeps its handle and goes on playing.
	/// </summary>
	public void StopIntroMusic()
	{
		if (Music_intro.isValid())
		{
			PLAYBACK_STATE playbackState;
			Music_intro.getPlaybackState(out playbackState);
			if (playbackState == PLAYBACK_STATE.PLAYING)
			{
				Music_intro.stop(STOP_MODE.IMMEDIATE);
				var stopState = Music_intro.stop(STOP_MODE.IMMEDIATE);
				Music_intro.release();
				Music_intro.clearHandle();
			}
		}
		else
        {
			// With no valid handle, falls back to stopping every event on the music bus.
			StopAllEvents();


		}
	}

	public void StopMapMusic()
	{
		if (Music_map.isValid())
		{
			PLAYBACK_STATE playbackState;
			Music_map.getPlaybackState(out playbackState);
			if (playbackState == PLAYBACK_STATE.PLAYING)
			{
				Music_map.stop(STOP_MODE.IMMEDIATE);
				var stopState = Music_map.stop(STOP_MODE.IMMEDIATE);
				Music_map.release();
				Music_map.clearHandle();
			}
		}
		else
		{
			StopAllEvents();
		}
	}

	public void StopStageIMusic()
	{
		if (Music_stageI.isValid())
		{
			PLAYBACK_STATE playbackState;
			Music_stageI.getPlaybackState(out playbackState);
			if (playbackState == PLAYBACK_STATE.PLAYING)
			{
				Music_stageI.stop(STOP_MODE.IMMEDIATE);
				var stopState = Music_stageI.stop(STOP_MODE.IMMEDIATE);
				Music_stageI.release();
				Music_stageI.clearHandle();
			}
		}
		else
        {
			StopAllEvents();
		}
	}


	/// <summary>
	/// Same work as the three Start*Music methods, chosen by musicToPlay. For example, musicToPlay
	/// 1 creates the map event and sets musicPlays to 1.
	/// </summary>
	public void StartMusic()
	{
		switch (musicToPlay)
		{
			case 0:
				musicPlays = 0;
				Music_intro = RuntimeManager.CreateInstance(m_music_menu);
				Music_intro.start();
				var playbackState0 = Music_intro.start();
				break;
			case 1:
				musicPlays = 1;
				Music_map = RuntimeManager.CreateInstance(m_music_maps);
				Music_map.start();
				var playbackState1 = Music_map.start();
				break;
			case 2:
				musicPlays = 2;
				Music_stageI = RuntimeManager.CreateInstance(m_music_gameplay);
				Music_stageI.start();
				var playbackState2 = Music_stageI.start();
				break;
		}
	}
	/// <summary>
	/// Same work as the Stop*Music method that matches musicPlays. musicPlays is not reset, so a
	/// second call finds the cleared handle invalid and falls back to stopping everything on the
	/// music bus.
	/// </summary>
	public void StopMusic()
	{
		switch (musicPlays)
		{
			case 0:
				if (Music_intro.isValid())
				{
					PLAYBACK_STATE playbackState;
					Music_intro.getPlaybackState(out playbackState);
					if (playbackState == PLAYBACK_STATE.PLAYING)
					{
						Music_intro.stop(STOP_MODE.IMMEDIATE);
						var stopState = Music_intro.stop(STOP_MODE.IMMEDIATE);
						Music_intro.release();
						Music_intro.clearHandle();
					}
				}
				else
				{
					StopAllEvents();


				}
				break;
			case 1:

				if (Music_map.isValid())
				{
					PLAYBACK_STATE playbackState;
					Music_map.getPlaybackState(out playbackState);
					if (playbackState == PLAYBACK_STATE.PLAYING)
					{
						Music_map.stop(STOP_MODE.IMMEDIATE);
						var stopState = Music_map.stop(STOP_MODE.IMMEDIATE);
						Music_map.release();
						Music_map.clearHandle();
					}
				}
				else
				{
					StopAllEvents();
				}
				break;

			case 2:

				if (Music_stageI.isValid())
				{
					PLAYBACK_STATE playbackState;
					Music_stageI.getPlaybackState(out playbackState);
					if (playbackState == PLAYBACK_STATE.PLAYING)
					{
						Music_stageI.stop(STOP_MODE.IMMEDIATE);
						var stopState = Music_stageI.stop(STOP_MODE.IMMEDIATE);
						Music_stageI.release();
						Music_stageI.clearHandle();
					}
				}
				else
				{
					StopAllEvents();
				}
				break;
		}
	}

	#endregion

	void StopAllEvents()
    {
		// The music bus only: the movement and slide loops keep playing, as their flags say.
		musicBus.stopAllEvents(STOP_MODE.IMMEDIATE);
	}

	#region MuseFX

	/// <summary>
	/// True mutes and false unmutes. The setting applies to every event routed to the music bus and
	/// lasts until it is set again.
	/// </summary>
	public void MuteMusic(bool _m)
    {
		if (busmloaded == 0)
		{
			musicBus = FMODUnity.RuntimeManager.GetBus("bus:/MUSIC");
			busmloaded = 1;
		}

		musicBus.setMute(_m);
	}

	/// <summary>
	/// Same as MuteMusic, for the SFX bus that the one-shot and loop events play through.
	/// </summary>
	public void MuteSFX(bool _m)
    {
		if (bussloaded == 0)
		{	
			sfxBus = FMODUnity.RuntimeManager.GetBus("bus:/SFX");
			bussloaded = 1;
		}

		sfxBus.setMute(_m);
	}
	#endregion
}

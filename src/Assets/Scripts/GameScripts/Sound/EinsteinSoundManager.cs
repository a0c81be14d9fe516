/*
 * Plays the game's interface sounds through a single AudioSource that is added at setup, so
 * starting any clip replaces whichever one is playing. InitializeManager must run first: the play
 * methods read the game's preferences through the reference it stores. The button clip is loaded
 * at setup, and every other clip is loaded from Resources the first time it is needed and then
 * kept. Button, toggle and tile-select sounds are throttled, each on its own timer.
 */
using UnityEngine;

public class EinsteinSoundManager : MonoBehaviour {
	private EinsteinGameManager einsteinGame;

	private AudioSource audioChannelUI;
	private AudioClip soundClickButton;
	private AudioClip soundSelectedSquare;
	private AudioClip soundToggledElement;
	private AudioClip soundVictory;
	private AudioClip soundWrongAnswer;
	private AudioClip soundTrashDeletedHint;
	private AudioClip soundChangeHint;

	private float lastPlayedButtonSoundTime;
	private float lastPlayedSelectedSquareSoundTime;
	private float lastPlayedToggleSoundTime;

	/// <summary>
	/// Runs once only, because a stored game reference marks a second call as an error.
	/// </summary>
	public void InitializeManager() {
		if (einsteinGame != null) {
			throw new System.Exception("Double sound init");
		}

		einsteinGame = EinsteinGameManager.INSTANCE;
		audioChannelUI = gameObject.AddComponent<AudioSource>();

		soundClickButton = Resources.Load<AudioClip>("Sounds/button_press");
	}

	/// <summary>
	/// Does nothing when sound is off or the clip or source is missing, and logs any exception
	/// instead of passing it on.
	/// </summary>
	private void PlaySound(AudioClip soundClip, AudioSource refChannel) {
		try {
			if (!einsteinGame.prefsManager.IsSoundEnabled()) {
				return;
			}
			if (soundClip == null || refChannel == null) {
				return;
			}

			refChannel.clip = soundClip;
			refChannel.Play();
		} catch (System.Exception e) {
			Debug.Log("Sound except: " + e.Message);
		}
	}

	public void PlayButtonSound() {
		// Uses unscaled real time, so a paused timeScale does not affect it: a press at 10.0 s
		// blocks repeats until 10.3 s.
		if (lastPlayedButtonSoundTime + 0.3f > Time.realtimeSinceStartup) {
			return;
		}
		lastPlayedButtonSoundTime = Time.realtimeSinceStartup;

		PlaySound(soundClickButton, audioChannelUI);
	}

	public void PlaySoundToggleElement() {
		if (lastPlayedToggleSoundTime + 0.3f > Time.realtimeSinceStartup) {
			return;
		}
		// The timer is reset even when sound is off, so a skipped call still blocks the next 0.3
		// s.
		lastPlayedToggleSoundTime = Time.realtimeSinceStartup;

		if (!einsteinGame.prefsManager.IsSoundEnabled()) {
			return;
		}

		if (soundToggledElement == null) {
			soundToggledElement = Resources.Load<AudioClip>("Sounds/click_icon");
		}

		PlaySound(soundToggledElement, audioChannelUI);
	}

	public void PlaySoundSelectedSquare() {
		if (lastPlayedSelectedSquareSoundTime + 0.3f > Time.realtimeSinceStartup) {
			return;
		}
		lastPlayedSelectedSquareSoundTime = Time.realtimeSinceStartup;

		if (!einsteinGame.prefsManager.IsSoundEnabled()) {
			return;
		}

		if (soundSelectedSquare == null) {
			soundSelectedSquare = Resources.Load<AudioClip>("Sounds/select_tile");
		}

		PlaySound(soundSelectedSquare, audioChannelUI);
	}

	/// <summary>
	/// Victory, hint and wrong-answer sounds have no throttle and play on every call.
	/// </summary>
	public void PlaySoundVictory() {
		if (!einsteinGame.prefsManager.IsSoundEnabled()) {
			return;
		}

		if (soundVictory == null) {
			soundVictory = Resources.Load<AudioClip>("Sounds/win_game");
		}

		PlaySound(soundVictory, audioChannelUI);
	}

	public void PlaySoundChangeHint() {
		if (!einsteinGame.prefsManager.IsSoundEnabled()) {
			return;
		}

		if (soundChangeHint == null) {
			soundChangeHint = Resources.Load<AudioClip>("Sounds/change_hint");
		}

		PlaySound(soundChangeHint, audioChannelUI);
	}

	public void PlaySoundWrongAnswer() {
		if (!einsteinGame.prefsManager.IsSoundEnabled()) {
			return;
		}

		if (soundWrongAnswer == null) {
			soundWrongAnswer = Resources.Load<AudioClip>("Sounds/wrong_answer");
		}

		PlaySound(soundWrongAnswer, audioChannelUI);
	}

	public void PlaySoundDeletedHint() {
		if (!einsteinGame.prefsManager.IsSoundEnabled()) {
			return;
		}

		if (soundTrashDeletedHint == null) {
			soundTrashDeletedHint = Resources.Load<AudioClip>("Sounds/trash");
		}

		PlaySound(soundTrashDeletedHint, audioChannelUI);
	}
}

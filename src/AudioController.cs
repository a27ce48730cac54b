/*
 * Plays the game's sound effects and a layered music track through AudioSources that Start adds to
 * this GameObject. The music is four sources that play together, one per layer. An intensity level
 * decides how many layers can be heard, and Update fades one layer at a time toward the target
 * intensity: four seconds to fade in and one second to fade out. Feedback sounds share one source,
 * menu and game-over sounds share a second, and letter sounds take turns over four. Every effect
 * call returns early while effects are off, and results music pauses the layers until it is
 * stopped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;

public class AudioController : Singleton<AudioController>
{
    /// <summary>
    /// Both flags start false, so nothing plays until Start applies the profile settings.
    /// </summary>
    private bool musicEnabled = false;
    private bool sfxEnabled = false;

	public AudioClip menu_button_click_clip;
    public AudioClip back_button_click_clip;
    public AudioClip correct_clip;
	public AudioClip bonus_clip;
    public AudioClip wrong_clip;
	public AudioClip game_over_clip;
	public AudioClip game_over_score_clip;
	public AudioClip game_over_high_score_clip;
    public AudioClip letter_bubble_clip;
    public AudioClip countdown_loop_clip;
    /// <summary>
    /// PlayLetterClick picks one of these at random each time, so the list must not be empty when
    /// clicks play.
    /// </summary>
    public List<AudioClip> letter_clicks = new List<AudioClip>();
    /// <summary>
    /// Start reads entries 0 to 3, one clip per music layer, so this list needs at least four
    /// clips.
    /// </summary>
    public List<AudioClip> music_clips = new List<AudioClip>();

    /// <summary>
    /// Layer i can be heard while i &lt;= music_intensity; all layers keep playing in step and only
    /// their volumes change.
    /// </summary>
    private List<AudioSource> source_music = new List<AudioSource>();
    /// <summary>
    /// Countdown, correct, bonus and wrong all share this source, so a new one cuts off whatever is
    /// playing, including the countdown loop.
    /// </summary>
    private AudioSource source_feedback;
    /// <summary>
    /// Menu clicks and the game-over clips share this source, so each new clip cuts off the last
    /// one.
    /// </summary>
    private AudioSource source_menu;
    private List<AudioSource> source_letter_clicks = new List<AudioSource>();

	public float menu_button_click_volume = 1.0f;
    public float back_button_click_volume = 1.0f;
    public float correct_volume = 1.0f;
	public float bonus_volume = 1.0f;
    public float wrong_volume = 1.0f;
	public float game_over_volume = 1.0f;
	public float game_over_score_volume = 1.0f;
	public float game_over_high_score_volume = 1.0f;
	public float letter_clicks_volume = 1.0f;
	public float letter_bubble_volume = 1.0f;
    public float countdown_loop_volume = 1.0f;
    public float music_channel_0_volume = 1.0f;
    public float music_channel_1_volume = 1.0f;
    public float music_channel_2_volume = 1.0f;
    public float music_channel_3_volume = 1.0f;
    /// <summary>
    /// Stays -1 until Start calls SetMusicIntensity(0, false).
    /// </summary>
    private int music_intensity = -1;

    public AudioClip brand_campaign_results_music;
    AudioSource source_brand_campaign_results_music;

    // Music transition data
    private const float m_MusicTransitionInPeriod = 4.0f;
    private const float m_MusicTransitionOutPeriod = 1.0f;
    /// <summary>
    /// Seconds left in the current one-layer fade; zero means no fade is running.
    /// </summary>
    private float music_transition_timer = 0.0f;
    private bool music_transitioning_down = false;
    /// <summary>
    /// The level UpdateMusicIntensity moves music_intensity toward, one layer per fade.
    /// </summary>
    private int music_intensity_target = 0;
    /// <summary>
    /// Set when the target drops during a fade-in, and it makes the timer run five times faster.
    /// </summary>
    private bool music_quick_transition = false;

	private int letter_click_source_index = 0; // So we don't end up playing two at the same time, we have four sources, which we play in sequence
    private const int NumLetterClickSources = 4; // How many Unity sources to create which we then can play back to back with eachother
    private const int NumMusicSources = 4; // How many Unity sources to create which we then can play back to back with eachother

    public event Action OnBrandCampaignResultsMusicStarted;
    public event Action OnBrandCampaignResultsMusicStopped;

    /// <summary>
    /// Pause keeps each layer's position, so layers that are resumed stay aligned with each other.
    /// </summary>
    public void SetMusicEnabled(bool enabled)
    {
        musicEnabled = enabled;

        if (musicEnabled)
        {
            foreach (AudioSource source in source_music)
            {
                if (!source.isPlaying)
                {
                    source.Play();
                }
            }
        }
        else
        {
            foreach (AudioSource source in source_music)
            {
                if (source.isPlaying)
                {
                    source.Pause();
                }
            }
        }
    }

    /// <summary>
    /// Only turning effects off does anything beyond the flag, and the results music source is left
    /// alone.
    /// </summary>
    public void SetSfxEnabled(bool enabled)
    {
        sfxEnabled = enabled;
        
        if(!enabled)
        {
			if(source_feedback.isPlaying) source_feedback.Stop();
            if(source_menu.isPlaying) source_menu.Stop();
            foreach(AudioSource letter_click in source_letter_clicks)
			{
				if(letter_click.isPlaying) letter_click.Stop();
			}
        }
    }

    public bool IsSFXEnabled()
    {
        return sfxEnabled;
    }
		
	public void PlayLetterClick()
	{
		if(!sfxEnabled)
		{
			return;
		}

		// Round robin over the four sources, wrapping 3 back to 0, so quick clicks overlap instead
		// of cutting each other off.
		AudioSource source = source_letter_clicks[letter_click_source_index];
		letter_click_source_index++;
		if(letter_click_source_index >= source_letter_clicks.Count) letter_click_source_index = 0;

		source.clip = letter_clicks[UnityEngine.Random.Range(0, letter_clicks.Count)];
		// The volume varies between 90% and 100% of the set level, e.g. 1.0 gives something from
		// 0.9 to 1.0.
		source.volume = UnityEngine.Random.Range(letter_clicks_volume*0.9f, letter_clicks_volume);
		source.Play();
	}

	public void PlayLetterBubble()
	{
		if(!sfxEnabled)
		{
			return;
		}

		// Bubbles share the letter-click rotation, so a bubble takes the next slot in the same
		// cycle.
		AudioSource source = source_letter_clicks[letter_click_source_index];
		letter_click_source_index++;
		if(letter_click_source_index >= source_letter_clicks.Count) letter_click_source_index = 0;

		source.clip = letter_bubble_clip;
		source.volume = UnityEngine.Random.Range(letter_bubble_volume*0.9f, letter_bubble_volume);
		source.Play();
	}

    public void StartCountdownLoop()
    {
        if (!sfxEnabled)
        {
            return;
        }

        // Because this is the shared feedback source, a later correct, bonus or wrong sound
        // replaces the loop.
        source_feedback.clip = countdown_loop_clip;
        source_feedback.volume = countdown_loop_volume;
        source_feedback.loop = true;
        source_feedback.Play();
    }

    public void EndCountdownLoop()
    {
        if (!sfxEnabled)
        {
            return;
        }

        // Clearing loop puts the shared feedback source back to one-shot playback for later
        // sounds.
        source_feedback.loop = false;
        source_feedback.Stop();
    }

    public void PlayCorrect()
    {
        if (!sfxEnabled)
        {
            return;
        }

        source_feedback.clip = correct_clip;
		source_feedback.volume = UnityEngine.Random.Range(correct_volume*0.9f, correct_volume);
		source_feedback.Play();
    }

	public void PlayBonus()
	{
		if(!sfxEnabled)
		{
			return;
		}

		source_feedback.clip = bonus_clip;
		source_feedback.volume = UnityEngine.Random.Range(bonus_volume*0.9f, bonus_volume);
		source_feedback.Play();
	}

    public void PlayWrong()
    {
		if(!sfxEnabled)
		{
			return;
		}

		source_feedback.clip = wrong_clip;
        source_feedback.volume = wrong_volume;
		source_feedback.pitch = 1.0f;
		source_feedback.Play();
    }

    public void PlayMenuButtonClick()
    {
        if (!sfxEnabled)
        {
            return;
        }

        // A click here cuts off any game-over clip on the same source.
        source_menu.clip = menu_button_click_clip;
		source_menu.volume = menu_button_click_volume;
        source_menu.Play();
    }

    public void PlayBackButtonClick()
    {
        if (!sfxEnabled)
        {
            return;
        }

        source_menu.clip = back_button_click_clip;
        source_menu.volume = back_button_click_volume;
        source_menu.Play();
    }

	public void PlayGameOver()
	{
		if(!sfxEnabled)
		{
			return;
		}

		source_menu.clip = game_over_clip;
		source_menu.volume = game_over_volume;
		source_menu.Play();
	}

	public void PlayGameOverScoreClip()
	{
		if(!sfxEnabled)
		{
			return;
		}

		source_menu.clip = game_over_score_clip;
		source_menu.volume = game_over_score_volume;
		source_menu.Play();
	}

    public void PlayGameOverHighScoreClip()
	{
		if(!sfxEnabled)
		{
			return;
		}

		source_menu.clip = game_over_high_score_clip;
		source_menu.volume = game_over_high_score_volume;
		source_menu.Play();
	}

    public void PlayResultsMusic()
    {
        // Needs music turned on and a clip assigned; otherwise the layers keep playing.
        if(!musicEnabled || brand_campaign_results_music == null)
        {
            return;
        }

        // Pausing through SetMusicEnabled also clears musicEnabled, so Update doesn't restart the
        // layers while results music plays.
        SetMusicEnabled(false);

        source_brand_campaign_results_music.clip = brand_campaign_results_music;
        source_brand_campaign_results_music.volume = 1f;
        source_brand_campaign_results_music.loop = true;
        source_brand_campaign_results_music.Play();

        if (OnBrandCampaignResultsMusicStarted != null)
            OnBrandCampaignResultsMusicStarted();
    }

    public void StopResultsMusic()
    {
        // Only if results music was really playing does it fire the stopped event and turn the
        // layers back on; otherwise music the user turned off stays off.
        if (brand_campaign_results_music == null)
        {
            return;
        }

        bool wasPlaying = source_brand_campaign_results_music.isPlaying;

        source_brand_campaign_results_music.Stop();

        if (wasPlaying)
        {
            if (OnBrandCampaignResultsMusicStopped != null)
                OnBrandCampaignResultsMusicStopped();

            SetMusicEnabled(true);
        }
    }

    /// <summary>
    /// When transition is true, only the target is stored and Update does the fades. When it is
    /// false, the level and every layer volume change at once.
    /// </summary>
    public void SetMusicIntensity(int intensity, bool transition)
    {
        if(transition && music_intensity_target == intensity)
        {
            return;
        }

        if(transition)
        {
            music_intensity_target = intensity;
            // Example: intensity 2 with layer 3 fading in toward target 3, then a new target of 1
            // sets the quick flag. Layer 3 finishes in a fifth of the time, and then layers 3 and
            // 2 each fade out over one second.
            if(music_intensity >= music_intensity_target && music_transition_timer > 0 && !music_transitioning_down)
            {
                music_quick_transition = true;
            }
        }
        else
        {
            // Example: intensity 1 leaves layers 0 and 1 at their channel volumes and mutes 2 and
            // 3. A fade already running is not reset here.
            music_intensity = music_intensity_target = intensity;
            for (int i = 0; i < NumMusicSources; ++i)
            {
                AudioSource source = source_music[i];
                if (i <= music_intensity)
                {
                    source.volume = GetMusicChannelVolume(i);
                }
                else
                {
                    source.volume = 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// Any channel other than 0, 1 or 2 gets channel 3's volume.
    /// </summary>
    float GetMusicChannelVolume(int channel)
    {
        if (channel == 0) return music_channel_0_volume;
        if (channel == 1) return music_channel_1_volume;
        if (channel == 2) return music_channel_2_volume;
        return music_channel_3_volume;
    }

    /// <summary>
    /// Runs every frame from Update and moves the level by one layer per fade, starting a new fade
    /// only after the timer has reached zero.
    /// </summary>
    void UpdateMusicIntensity()
    {
        if(music_transition_timer > 0)
        {
            // Update timer
            AudioSource source = null;
            int source_index = 0;
            if (music_transitioning_down)
            {
                // A fade-down works on the highest layer that can be heard; a fade-up works on the
                // layer just above it.
                source_index = music_intensity;
            }
            else
            {
                source_index = music_intensity + 1;
            }
            source = source_music[source_index];

            if(music_quick_transition)
            {
                // Example: at five times speed, the four-second fade-in is over in 0.8 seconds.
                music_transition_timer -= Time.deltaTime*5;
            }
            else
            {
                music_transition_timer -= Time.deltaTime;
            }

            if (music_transition_timer <= 0)
            {
                music_quick_transition = false;
                // With the timer at zero, a later frame starts the next step if the target still
                // differs.
                music_transition_timer = 0;
                if(music_transitioning_down)
                {
                    source.volume = 0.0f;
                    --music_intensity;
                }
                else
                {
                    source.volume = GetMusicChannelVolume(source_index);
                    ++music_intensity;
                }
                
            }
            else
            {
                if (music_transitioning_down)
                {
                    // The fade is linear: with 0.5 of 1 second left on the way down the volume is
                    // half, and with 1 of 4 seconds left on the way up it is 0.75.
                    source.volume = GetMusicChannelVolume(source_index) * (music_transition_timer / m_MusicTransitionOutPeriod);
                }
                else
                {
                    source.volume = GetMusicChannelVolume(source_index) * (1-(music_transition_timer / m_MusicTransitionInPeriod));
                }
            }
        }
        else if(music_intensity_target != music_intensity)
        {
            // Fading up takes the longer period and fading down the shorter one.
            if(music_intensity_target > music_intensity)
            {
                music_transition_timer = m_MusicTransitionInPeriod;
                music_transitioning_down = false;
            }
            else
            {
                music_transition_timer = m_MusicTransitionOutPeriod;
                music_transitioning_down = true;
            }
        }
    }

	/// <summary>
	/// The order here matters, because SetMusicIntensity reads source_music and SetSfxEnabled reads
	/// the feedback, menu and letter sources, so both calls come after the sources are created.
	/// </summary>
	private void Start()
	{
        for (int i = 0; i < NumMusicSources; ++i)
        {
            source_music.Add(gameObject.AddComponent<AudioSource>());
            source_music[i].priority = 0;
            source_music[i].clip = music_clips[i];
            // Only layer 1 loops; when layer 0 ends, Update restarts all four together.
            source_music[i].loop = (i == 1);
        }

		for(int i = 0; i < NumLetterClickSources; ++i)
		{
			source_letter_clicks.Add(gameObject.AddComponent<AudioSource>());
		}

		source_feedback = gameObject.AddComponent<AudioSource>();
        source_menu = gameObject.AddComponent<AudioSource>();
        source_brand_campaign_results_music = gameObject.AddComponent<AudioSource>();

        SetMusicIntensity(0, false);

        // The profile stores "disabled" flags, so each one is negated to get the enabled state.
        SetMusicEnabled(!ProfileManager.Instance.GetMusicDisabled());
        SetSfxEnabled(!ProfileManager.Instance.GetSFXDisabled());
    }

    void Update()
    {
        UpdateMusicIntensity();

        // Music was stopped, but was supposed to be playing, so restart all channels together
        if(musicEnabled && !source_music[0].isPlaying)
        {
            // Stop followed by Play rewinds every layer to its start so they stay in step, and the
            // volumes set for the current intensity are kept.
            for (int i = 0; i < NumMusicSources; ++i)
            {
                source_music[i].Stop();
                source_music[i].Play();
            }
        }
    }
}

using UnityEngine;

/// <summary>
/// Plays the music, the sound effects and the voice overs from the clip lists set in the
/// inspector. Found through the object tagged "SoundManager".
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Slots of the player's sounds in soundClips. Slot 0 is the click, 14 the sliding door and 15
    /// the swinging door, so no value takes those.
    /// </summary>
    public enum MSoundsType
    {
        IDLE = 1, WALK, RUN, JUMP, DEFEND, GOT_HIT, DIED, SLASH, KNIFE, DIGGER, COMBO_ATTACK, WEAPON_SWITCH, CLIP_OPENING,
        CLIP = 16
    }

    public AudioSource musicSource;
    public AudioSource soundSource;
    public AudioSource voiceOverSource;

    public AudioClip[] musicClips; // 0 menu, 1 gameplay, 2 level failed, 3 level completed, 4 pause and objective
    public AudioClip[] soundClips; // indexed by the click, the door slots, MSoundsType and SOUND_TYPE
    public AudioClip[] voiceOverClips; // 0 hurt, 1 alert

    public void PlayMusic(int pMusic)
    {
        musicSource.clip = musicClips[pMusic];
        musicSource.Play();
    }

    public void PlaySound(int pSound)
    {
        soundSource.PlayOneShot(soundClips[pSound]);
    }

    public void PlayVoiceOverSound(int pVoiceOver)
    {
        voiceOverSource.PlayOneShot(voiceOverClips[pVoiceOver]);
    }

    // the player's idle, walk and run sounds replace each other on the player's own source
    public void PlaySoundWithAudioSource(AudioSource pAudioSource, int pSound)
    {
        pAudioSource.clip = soundClips[pSound];
        pAudioSource.Play();
    }
}

/// <summary>
/// Slots of the enemies' sounds in SoundManager.soundClips, after the player's.
/// </summary>
public enum SOUND_TYPE
{
    LOCKED_DOOR = 17, DEAD, ENEMY_BATON_HITTING, ENEMY_WEAPON_HITTING, ENEMY_KICK, ENEMY_PUNCHING
}

using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public AudioSource audioSource;

    public AudioClip ClickButton;
    public AudioClip MoneySound;
    public AudioClip CaseEnd;
    public AudioClip RollSound;
    public AudioClip CreateRoomSound;
    public AudioClip JackpotStart;
    public AudioClip BattleEnd;

    public void PlayAudio(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public void PlayDelayedAudio(AudioClip clip, float delay)
    {
        audioSource.clip = clip;
        audioSource.PlayDelayed(delay);
    }

    public void StopAudio()
    {
        audioSource.Stop();
    }
}

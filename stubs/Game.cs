// Stand-ins for the game's own classes (not the game): the fields and methods the plug-ins patch
// and read, with plain bodies. Methods the host calls directly are kept from inlining, so that
// their Harmony patches take effect.
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.InputSystem;

public class SpringManAI : MonoBehaviour
{
    public AudioClip[] springNoises;

    private void Update() { }
}

public class FlowermanAI : MonoBehaviour
{
    public AudioClip crackNeckSFX;
    public AudioSource creatureAngerVoice;

    private void Start() { }
}

public class IngamePlayerSettings : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void RebindKey(InputAction action) => action.PerformInteractiveRebinding().WithControlsExcluding("Mouse").Start();
}

public class BoomboxItem : MonoBehaviour
{
    public AudioSource boomboxAudio;
    public AudioClip[] musicAudios;
    public AudioClip[] stopAudios;
    public System.Random musicRandomizer = new System.Random();
    public bool isPlayingMusic;
    public bool isBeingUsed;
    private int timesPlayedWithoutTurningOff;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void StartMusic(bool startMusic, bool pitchDown = false)
    {
        if (startMusic)
        {
            boomboxAudio.clip = musicAudios[musicRandomizer.Next(0, musicAudios.Length)];
            boomboxAudio.Play();
            timesPlayedWithoutTurningOff++;
        }
        else
        {
            boomboxAudio.Stop();
        }
        isBeingUsed = isPlayingMusic = startMusic;
    }

    private IEnumerator musicPitchDown()
    {
        while (boomboxAudio.pitch > 0f)
        {
            boomboxAudio.pitch -= 0.25f;
            yield return null;
        }
        boomboxAudio.Stop();
    }
}

public class AnimatedObjectTrigger : MonoBehaviour
{
    public AudioSource audioSource;
    private AudioClip playWhileTrue;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void PlayAudio(bool boolVal, bool playSecondaryAudios = false)
    {
        if (!boolVal) return;
        audioSource.clip = playWhileTrue;
        audioSource.Play();
    }
}

public class InteractTrigger : MonoBehaviour { }

/*
 * Maps 0–1 control values onto decibel levels of exposed mixer parameters. Lerp clamps its input,
 * so a value of 0.5 sets master to -20, BGM to -25 and effects to -45.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SetVolumes : MonoBehaviour
{
    [SerializeField] AudioMixer mixer;

    public float masterVolume
    {
        set => mixer.SetFloat("MasterVolume", Mathf.Lerp(-50f, 10f, value));
    }

    public float bgmVolume
    {
        set => mixer.SetFloat("BgmVolume", Mathf.Lerp(-50f, 0.0f, value));
    }

    public float effectVolume
    {
        set => mixer.SetFloat("EffectVolume", Mathf.Lerp(-80f, -10f, value));
    }

    public bool masterOnOff
    {
        // Shares MasterVolume with masterVolume: true gives 0 dB and false gives -80 dB, and
        // whichever is written last wins.
        set => mixer.SetFloat("MasterVolume", Mathf.Lerp(-80f, 0.0f, value ? 1.0f :0.0f));
    }
}

// Stand-in for 2D Toolkit's tk2dUIAudioManager (with the game's PlayBgm/FadeBgm): no sound device, it keeps the clips that play.
using UnityEngine;

public class tk2dUIAudioManager : MonoBehaviour
{
    static tk2dUIAudioManager _instance;

    public static tk2dUIAudioManager Instance
    {
        get
        {
            if (!_instance)
                _instance = FindObjectOfType<tk2dUIAudioManager>() ?? new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
            return _instance;
        }
    }

    public AudioClip LastClip;
    /// <summary>The background music playing (null once faded out).</summary>
    public AudioClip Bgm;

    public void Play(AudioClip clip) { LastClip = clip; }

    public void PlayBgm(AudioClip clip) { Bgm = clip; }

    public void FadeBgm(float duration) { Bgm = null; }
}

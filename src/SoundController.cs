using UnityEngine;

/// <summary>
/// Plays the music and sound effects at the saved volumes, and nothing while sound is switched off.
/// Lives from the loading scene on.
/// </summary>
public class SoundController : MonoBehaviour {
    public static SoundController Instance;
    // HomeTheme starts when loading ends, PlayTheme with each level.
    public AudioClip HomeTheme, PlayTheme;
    // One clip per SFX_TYPE, in its order.
    public AudioClip[] ListSFX = new AudioClip[5];
    AudioSource BGM;
    float volumeSFX;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        BGM = gameObject.AddComponent<AudioSource>();
        BGM.loop = true;
    }
    void Start()
    {
        BGM.volume = GameState.DataSetting.volumeBGM;
        volumeSFX = GameState.DataSetting.volumeSFX;
    }
    public void StartLoadSound()
    {
        PlayBGM(HomeTheme);
    }
    public void LoadTheme()
    {
        PlayBGM(PlayTheme);
    }
    void PlayBGM(AudioClip clip)
    {
        BGM.Stop();
        BGM.clip = clip;
        SetBGMVolume(GameState.DataSetting.volumeBGM);
    }
    /// <summary>
    /// Also starts or stops the music when sound has been switched on or off.
    /// </summary>
    public void SetBGMVolume(float volume)
    {
        BGM.volume = volume;
        if (GameState.DataSetting.isSound == 0)
            BGM.Stop();
        else if (!BGM.isPlaying)
            BGM.Play();
    }
    public void SetSFXVolume(float volume)
    {
        volumeSFX = volume;
    }
    public void LoadSoundEffect(SFX_TYPE type, Vector3 position)
    {
        if (GameState.DataSetting.isSound == 0)
            return;
        AudioSource.PlayClipAtPoint(ListSFX[(int)type], position, volumeSFX);
    }
}

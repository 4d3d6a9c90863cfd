/*
 * Picks a background clip from the scene name and saved progress, then fades the AudioSource
 * volume once per frame in Update. Start sets fadein before setMusic, so music that is switched on
 * starts from silence and climbs to full volume. The public fadeOut flag is set from outside,
 * takes priority over the fade in, and drains the volume to zero.
 */
using UnityEngine;

public class BGM : MonoBehaviour {

    public float fadeOutSpeed = 0.002f;
    public float fadeInSpeed = 0.005f;
    private bool fadein;
    private float volume = 1.0f;

    public bool fadeOut;

    private AudioSource audioSource;

    // Use this for initialization
    void Start() {
        fadein = true;
        audioSource = GetComponent<AudioSource>();
        // setSound has to run first, because ctrlMusic plays whatever clip is already assigned.
        setSound();
        setMusic();
    }
    /// <summary>
    /// 系统背景音乐为：6316AS ，只有地图及选角界面才有。
    /// 关卡一：6440AS，第二关卡：6504AS，第三关卡：6442AS
    /// 如果进入收集界面，则改为G6339 ，退出收集界面还是上走关卡的背景音乐
    /// </summary>
    void Update() {
        if (fadeOut) {
            if (audioSource.volume > 0) {
                // The steps are per frame, not per second: at 0.002 a fade from 1 takes 500
                // frames, and a fade in at 0.005 takes 200.
                audioSource.volume -= fadeOutSpeed;
            }
            else {
                audioSource.volume = 0;
                fadeOut = false;
                // Clearing fadein here stops the else branch from raising the volume again after a
                // fade out.
                fadein = false;
            }
        }
        else if (fadein) {
            if (audioSource.volume < 1) {
                audioSource.volume += fadeInSpeed;
            }
            else {
                audioSource.volume = 1;
                fadein = false;
            }
        }
    }

    public void setMusic() {
        bool musicSetting = SaveLoad.Instance.MusicSetting;
        ctrlMusic(musicSetting);
    }

    void setSound() {
        string name = Application.loadedLevelName;
        if (name.Equals("NiaStageLandMap") || name.Equals("Top")) {
            AudioClip ac = (AudioClip) Resources.Load("sound/6316AS", typeof(AudioClip));
            audioSource.clip = ac;
        }
        else if (name.Equals("NiaCharSelection")) {
            AudioClip ac = (AudioClip) Resources.Load("sound/6316AS", typeof(AudioClip));
            audioSource.clip = ac;
        }
        else {
            // A style value of 1 overrides the stage clip; a missing key reads as 0, so the stage
            // choice applies.
            int style = PlayerPrefs.GetInt(GlobalData.currentSceneStyleKey);
            if (style == 1) {
                AudioClip ac = (AudioClip) Resources.Load("sound/G6339", typeof(AudioClip));
                audioSource.clip = ac;
                return;
            }
            int stage = PlayerPrefs.GetInt(GlobalData.currentStageKey);
            // The stage number cycles through three clips: stage 4 gives 4 % 3 = 1, the second
            // branch, and stage 3 gives 0, the first.
            int sceneNo = stage % 3;
            if (sceneNo == 0) {
                AudioClip ac = (AudioClip) Resources.Load("sound/6440AS", typeof(AudioClip));
                audioSource.clip = ac;
            }
            else if (sceneNo == 1) {
                AudioClip ac = (AudioClip) Resources.Load("sound/6504AS", typeof(AudioClip));
                audioSource.clip = ac;
            }
            else {
                AudioClip ac = (AudioClip) Resources.Load("sound/6442AS", typeof(AudioClip));
                audioSource.clip = ac;
            }
        }
    }

    public void ctrlMusic(bool musicSetting) {
        if (musicSetting) {
            audioSource.Play();
            if (fadein) {
                audioSource.volume = 0;
            }
        }
        else {
            audioSource.Pause();
            // Turning music off during the initial fade restores full volume and cancels the fade,
            // so switching it back on later plays at 1.
            if (fadein) {
                audioSource.volume = 1;
                fadein = false;
            }
        }
    }
}

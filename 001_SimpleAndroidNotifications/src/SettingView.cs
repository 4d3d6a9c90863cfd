/*
 * Settings panel for sound and music. Start plays the panel's own sound when sound is on, finds
 * the BGM component and sets the button sprites. Each button flips or sets a value in SaveLoad,
 * saves at once and redraws the sprites from the stored values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class SettingView : MonoBehaviour {

	public Image soundButtonObj;
	public Image musicButtonObj;
	public Sprite soundOnTexture;
	public Sprite soundOffTexture;
	
	public Sprite musicOnTexture;
	public Sprite musicOffTexture;
	
	BGM musicCon;

	// Use this for initialization
	void Start () {
        bool sound = SaveLoad.Instance.SoundSetting;
		if( GetComponent<AudioSource>() )
		{
			if( sound )
			{
                GetComponent<AudioSource>().Play();
			}
		}
        
		// Expects an object named "music" that carries a BGM component. onClickMusicButton uses it
		// to apply the new music setting.
		musicCon = GameObject.Find("music").GetComponent<BGM>();
        
		setButtonTexture();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
    void setButtonTexture()
    {
        if( SaveLoad.Instance.SoundSetting )
        {
            soundButtonObj.sprite = soundOnTexture;
        }
        else
        {
            soundButtonObj.sprite = soundOffTexture;
        }
        if( SaveLoad.Instance.MusicSetting )
        {
            musicButtonObj.sprite = musicOnTexture;
        }
        else
        {
            musicButtonObj.sprite = musicOffTexture;
        }
    }
    
    public void onClickCloseButton()
    {
        Destroy (gameObject);
    }
	
    public void onClickMusicButton()
    {
        SaveLoad.Instance.MusicSetting = ! SaveLoad.Instance.MusicSetting;
        SaveLoad.Instance.save();
        setButtonTexture();
		musicCon.setMusic();
    }
    
    public void onClickSoundButton()
    {
        SaveLoad.Instance.SoundSetting = ! SaveLoad.Instance.SoundSetting;
        SaveLoad.Instance.save();
        
        setButtonTexture();
    }
    
    /// <summary>
    /// Selects control scheme 1, and the next method selects scheme 2. Only the stored value
    /// changes, because the sprites show only the sound and music state.
    /// </summary>
    public void onClickCtrl1Button()
    {
        SaveLoad.Instance.ControlSetting = 1;
        SaveLoad.Instance.save();
        setButtonTexture();
    }
    
    public void onClickCtrl2Button()
    {
        SaveLoad.Instance.ControlSetting = 2;
        SaveLoad.Instance.save();
        setButtonTexture();
    }
}

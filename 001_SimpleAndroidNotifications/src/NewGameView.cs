/*
 * Confirmation dialog: Yes resets the save data but keeps the settings and unique ID, then asks
 * the stage view to load the current scene; Close only dismisses it.
 */
using UnityEngine;

public class NewGameView : MonoBehaviour 
{
    [HideInInspector]
    public StageSelectView stageViewCon;
    void Start()
    {
        if (GetComponent<AudioSource>())
        {
            bool soundPlayOrNot = SaveLoad.Instance.SoundSetting; // true -> on, 
            if (soundPlayOrNot)
            {
                GetComponent<AudioSource>().Play();
            }
        }
    }

    void Update()
    {

    }

    public void onClickYesButton()
    {
        // These values are set aside before the clear and new-save calls, then written back and
        // saved.
        bool music = SaveLoad.Instance.MusicSetting;
        bool sound = SaveLoad.Instance.SoundSetting;
        int control = SaveLoad.Instance.ControlSetting;
        string uniqueID = SaveLoad.Instance.UniqueID;

        SaveLoad.Instance.clearSaveData();
        SaveLoad.Instance.newSaveData();

        SaveLoad.Instance.MusicSetting = music;
        SaveLoad.Instance.SoundSetting = sound;
        SaveLoad.Instance.ControlSetting = control;
        SaveLoad.Instance.UniqueID = uniqueID;
        SaveLoad.Instance.save();

        // Destroy takes effect at the end of the frame, so the next line still runs; stageViewCon
        // must be assigned before Yes is clicked.
        Destroy(gameObject);
        stageViewCon.loadStage(Application.loadedLevel);
    }

    public void onClickCloseButton()
    {
        Destroy(gameObject);
    }
}

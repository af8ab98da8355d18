/*
 * Settings popup whose music and sound sliders act as on/off switches tied to the audio manager's
 * static flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameSettingUI_Main : Cyvotor_SingletonObject<UI_GameSettingUI_Main>
{
    public ToggleGroup toggleGroup;

    public Slider soundButton;

    public Slider musicButton;

    /// <summary>
    /// Listeners are attached before the initial sync, so setting a slider there reports back the
    /// same flag value.
    /// </summary>
    private void Start()
    {
        SetInstance(this);
        gameObject.SetActive(false);
        musicButton.onValueChanged.AddListener(musicButton_OnClick);
        soundButton.onValueChanged.AddListener(soundButton_OnClick);
        showMusicButton();
        ShowSoundButton();
    }

    private void musicButton_OnClick(float v)
    {
        // Any value other than exactly 1 counts as off; the slider is then snapped to 0 or 1 to
        // match the flag.
        Cyvotor_AudioManager.musiceOff = v != 1f;
        showMusicButton();
    }

    private void soundButton_OnClick(float v)
    {
        Cyvotor_AudioManager.soundOff = v != 1f;
        ShowSoundButton();
    }

    private void showMusicButton()
    {
        if (Cyvotor_AudioManager.musiceOff)
        {
            musicButton.value = 0f;
        }
        else
        {
            musicButton.value = 1f;
        }
    }

    private void ShowSoundButton()
    {
        if (Cyvotor_AudioManager.soundOff)
        {
            soundButton.value = 0f;
        }
        else
        {
            soundButton.value = 1f;
        }
    }

    public void Show()
    {
        // Start deactivated the object, so it must be reactivated before the popup opens; Hide
        // only closes the popup.
        gameObject.SetActive(true);
        GetComponent<Ricimi.Popup>().Open();
    }

    public void Hide()
    {
        GetComponent<Ricimi.Popup>().Close();
    }
}

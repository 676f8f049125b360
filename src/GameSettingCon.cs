using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 家长设置 on the "GameSetting" child of the GameManager object: the normal page (music, sound,
/// voice, about us, exchange code) and the eye-care page (on/off, game time, relax time, in
/// minutes). Children, built before this component wakes:
///   txt_title, btn_close/txt_close
///   normal/tog_music/txt_music, normal/tog_sound/txt_sound, normal/tog_voice/txt_voice (Toggle)
///   normal/btn_about/txt_about, normal/btn_exchange/txt_exchange (Button)
///   keepeye/tog_eyecare/txt_eyecare (Toggle)
///   keepeye/txt_gametime, keepeye/sld_gametime/txt_value (Slider, minutes)
///   keepeye/txt_relaxtime, keepeye/sld_relaxtime/txt_value (Slider, minutes)
/// </summary>
public class GameSettingCon : MonoBehaviour
{
    public static GameSettingCon instance;

    void Awake()
    {
        // The settings child of a second GameManager copy is destroyed with it, so it leaves the
        // first one's settings in place.
        GameManager manager = GetComponentInParent<GameManager>();
        if (instance != null && manager != null && manager != GameManager.instance) return;
        instance = this;
        Hook("btn_close", CloseBtnClick);
        Hook("normal/tog_music", MusicToggleChange);
        Hook("normal/tog_sound", SoundToggleChange);
        Hook("normal/tog_voice", VoiceToggleChange);
        Hook("normal/btn_about", AboutBtnClick);
        Hook("normal/btn_exchange", ExchangeBtnClick);
        Hook("keepeye/tog_eyecare", EyeCareToggleChange);
        Hook("keepeye/sld_gametime", GameTimeSliderChange);
        Hook("keepeye/sld_relaxtime", RelaxTimeSliderChange);
    }

    private void Hook(string path, UnityAction<Button> handler)
    {
        Button button = Find<Button>(path);
        button.onClick.AddListener(() => handler(button));
    }

    private void Hook(string path, UnityAction<Toggle> handler)
    {
        Toggle toggle = Find<Toggle>(path);
        toggle.onValueChanged.AddListener(on => handler(toggle));
    }

    private void Hook(string path, UnityAction<Slider> handler)
    {
        Slider slider = Find<Slider>(path);
        slider.onValueChanged.AddListener(value => handler(slider));
    }

    private T Find<T>(string path) where T : Component
    {
        return transform.Find(path).GetComponent<T>();
    }

    private void SetText(string path, string key)
    {
        Find<Text>(path).text = LanguageManager.instance.GetTargetStr(key);
        Find<Text>(path).font = LanguageManager.instance.GetFont();
    }

    public void RefreshText()
    {
        SetText("txt_title", "Setting");
        SetText("btn_close/txt_close", "Close");
        SetText("normal/tog_music/txt_music", "Music");
        SetText("normal/tog_sound/txt_sound", "Sound");
        SetText("normal/tog_voice/txt_voice", "Voice");
        SetText("normal/btn_about/txt_about", "About Us");
        SetText("normal/btn_exchange/txt_exchange", "Exchange Code");
        SetText("keepeye/tog_eyecare/txt_eyecare", "Eye Care");
        SetText("keepeye/txt_gametime", "Game Time");
        SetText("keepeye/txt_relaxtime", "Relax Time");
        ShowMinute(Find<Slider>("keepeye/sld_gametime"));
        ShowMinute(Find<Slider>("keepeye/sld_relaxtime"));
    }

    private void ShowMinute(Slider slider)
    {
        slider.transform.Find("txt_value").GetComponent<Text>().text = (int)slider.value + " " + LanguageManager.instance.GetTargetStr("Minute");
        slider.transform.Find("txt_value").GetComponent<Text>().font = LanguageManager.instance.GetFont();
    }

    /// <summary>
    /// The toggles show the current switches; the handlers only act on a real change.
    /// </summary>
    public void normalSetting()
    {
        transform.Find("normal").gameObject.SetActive(true);
        transform.Find("keepeye").gameObject.SetActive(false);
        Find<Toggle>("normal/tog_music").isOn = AudioPlayer.Instance.OnBgMusic;
        Find<Toggle>("normal/tog_sound").isOn = AudioPlayer.Instance.OnSound;
        Find<Toggle>("normal/tog_voice").isOn = AudioPlayer.Instance.OnVoice;
    }

    public void KeepEyeSetting()
    {
        transform.Find("normal").gameObject.SetActive(false);
        transform.Find("keepeye").gameObject.SetActive(true);
        Find<Toggle>("keepeye/tog_eyecare").isOn = GameManager.instance.GetisOpneKeepEyeMode();
    }

    public void MusicToggleChange(Toggle toggle)
    {
        // Setting the switch on restarts the music, so it is set only when it changes.
        if (AudioPlayer.Instance.OnBgMusic != toggle.isOn) AudioPlayer.Instance.OnBgMusic = toggle.isOn;
    }

    public void SoundToggleChange(Toggle toggle)
    {
        AudioPlayer.Instance.OnSound = toggle.isOn;
    }

    public void VoiceToggleChange(Toggle toggle)
    {
        AudioPlayer.Instance.OnVoice = toggle.isOn;
    }

    public void AboutBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        LorroFenUIManager.instance.ShowAboutPage(GameObject.Find("Canvas").transform);
    }

    public void ExchangeBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        LorroFenUIManager.instance.ShowExchangePage(GameObject.Find("Canvas").transform);
    }

    public void EyeCareToggleChange(Toggle toggle)
    {
        if (GameManager.instance.GetisOpneKeepEyeMode() == toggle.isOn) return;
        GameManager.instance.OpenKeepEyeModel(toggle.isOn);
        EndRelax();
    }

    public void GameTimeSliderChange(Slider slider)
    {
        GameManager.instance.SetGameTime((int)slider.value * 60);
        ShowMinute(slider);
        EndRelax();
    }

    public void RelaxTimeSliderChange(Slider slider)
    {
        GameManager.instance.SetRelaxTime((int)slider.value * 60);
        ShowMinute(slider);
    }

    /// <summary>
    /// Eye care or game time changes restart GameManager's timers, so a rest page on screen would
    /// never be removed.
    /// </summary>
    private void EndRelax()
    {
        GameObject relax = GameObject.Find("Canvas/RelaxPage");
        if (relax) Destroy(relax);
    }

    /// <summary>
    /// Goes back under GameManager so it is not destroyed with the scene's Canvas.
    /// </summary>
    public void CloseBtnClick(Button button)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        transform.SetParent(GameManager.instance.transform);
        gameObject.SetActive(false);
    }
}

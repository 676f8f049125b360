/*
 * Tests AudioPlayer against clips registered with the test host, and the ad and analytics
 * wrappers. Playing finds a playing source by clip name; J32 names each clip after its full path,
 * while the scene-music test uses short names. J32 covers background music, effects, looping
 * music, voices in the system language and the on/off switches. The scene test checks which music
 * survives a scene load. J36 checks that ad and SDK calls give empty answers off Android and log
 * "no ads here" on it, and that pause, resume and quit reach Umeng in that order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioAdsTests : GameTest
{
    /// <summary>The source now playing the clip registered under path, or null.</summary>
    static AudioSource Playing(string path) =>
        Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip.name == path);

    [Fact]
    public void J32_Audio()
    {
        Scene();
        // Each clip is 88200 mono samples at 44100 Hz, that is 2 seconds, which GetSoundLength
        // reports later.
        foreach (string path in new[] { "Sound/BgMusic/bgm_room", "Sound/Effect/button", "Sound/Effect/firealarm",
            "Sound/Voice/English/fireengine", "Sound/Voice/ChineseSimplified/fireengine" })
            Host.Register(path, AudioClip.Create(path, 88200, 1, 44100, false));
        AudioPlayer audio = AudioPlayer.Instance;

        // Short names are looked up under their folder: "bgm_room" resolves to
        // Sound/BgMusic/bgm_room.
        audio.PlayBgMusic("bgm_room");
        AudioSource bg = Playing("Sound/BgMusic/bgm_room");
        Assert.True(bg.loop);
        // Turning background music off stops the source, and a PlayBgMusic call while it is off
        // does not restart it; switching it back on resumes it.
        audio.OnBgMusic = false;
        Assert.False(bg.isPlaying);
        audio.PlayBgMusic("bgm_room");
        Assert.False(bg.isPlaying);
        audio.OnBgMusic = true;
        Assert.True(bg.isPlaying);

        // With 0.5 as the last argument nothing plays at once, but the sound is playing by 0.6 s.
        audio.PlaySound("button", 1, 0.5f);
        Assert.Null(Playing("Sound/Effect/button"));
        Host.Run(0.6f);
        Assert.NotNull(Playing("Sound/Effect/button"));
        // A second PlaySound starts another source rather than restarting the first; StopSound
        // stops both.
        audio.PlaySound("button");
        Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying && s.clip.name == "Sound/Effect/button"));
        audio.StopSound("button");
        Assert.Null(Playing("Sound/Effect/button"));
        Assert.Equal(2f, audio.GetSoundLength("button"));

        audio.PlayMusic("firealarm");
        Assert.True(Playing("Sound/Effect/firealarm").loop);
        Host.Run(3);
        audio.StopMusicByPath("firealarm");
        Assert.Null(Playing("Sound/Effect/firealarm"));

        // The voice folder follows the system language: English by default and ChineseSimplified
        // after SetLanguage(Chinese), which also stops the English voice. A second argument
        // overrides the language.
        audio.PlayVoice("fireengine");
        Assert.NotNull(Playing("Sound/Voice/English/fireengine"));
        Host.SetLanguage(SystemLanguage.Chinese);
        audio.PlayVoice("fireengine");
        Assert.Null(Playing("Sound/Voice/English/fireengine"));
        Assert.NotNull(Playing("Sound/Voice/ChineseSimplified/fireengine"));
        audio.StopVoice("fireengine");
        Assert.Null(Playing("Sound/Voice/ChineseSimplified/fireengine"));
        audio.PlayVoice("fireengine", "English");
        Assert.NotNull(Playing("Sound/Voice/English/fireengine"));

        // With OnSound and OnVoice off, effects, looping music and voices are not started.
        audio.OnSound = false;
        audio.OnVoice = false;
        audio.PlaySound("button");
        audio.PlayMusic("firealarm");
        audio.PlayVoice("fireengine");
        Assert.Null(Playing("Sound/Effect/button"));
        Assert.Null(Playing("Sound/Effect/firealarm"));
        Assert.Null(Playing("Sound/Voice/ChineseSimplified/fireengine"));

        audio.OnSound = true;
        // A missing clip logs a warning with its full path and throws nothing.
        audio.PlaySound("missing");
        Assert.Contains("Warning: Sound not found: Sound/Effect/missing", Host.Log);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Audio_SceneMusicEndsWithItsScene_KeptMusicGoesOn()
    {
        Scene();
        Host.Register("Sound/Effect/siren", AudioClip.Create("siren", 44100, 1, 44100, false));
        Host.Register("Sound/Effect/boat1", AudioClip.Create("boat1", 44100, 1, 44100, false));
        // Music started plainly ends with the cleancar load, while music started with the two
        // extra true flags keeps playing; the siren can be started again in the new scene.
        AudioPlayer.Instance.PlayMusic("siren");
        AudioPlayer.Instance.PlayMusic("boat1", 1, true, true);
        Host.StartScene("cleancar");
        Assert.Null(Playing("siren"));
        Assert.NotNull(Playing("boat1"));
        AudioPlayer.Instance.PlayMusic("siren");
        Assert.NotNull(Playing("siren"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void J36_AdsAndAnalytics()
    {
        // The Umeng lifecycle component must exist for pause, resume and quit to be logged.
        new GameObject("Umeng").AddComponent<UmengAndroidLifeCycleCallBack>();
        ADManager ads = ADManager.instance;
        UNInterFace sdk = UNInterFace.sharePlugin;
        // On the default platform these calls return false, 0 or "" and log nothing from AdAdapter
        // or SSCInternalAdapter.
        ads.showInterstital("main");
        ads.Showbanner();
        ads.showRewardAd();
        Assert.False(ads.HasRewardAd());
        Assert.False(ads.IncludeAd());
        Assert.Equal(0f, ads.GetNoAdAmount());
        Assert.False(sdk.EnableTestAD());
        Assert.Equal("", sdk.GetAdAppID());
        Assert.True(sdk.Release());
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("AdAdapter") || l.StartsWith("SSCInternalAdapter"));

        // On Android the same calls go through AdAdapter and log "no ads here", except
        // showRewardAd, which logs no such line; the banner is logged at TOP_CENTER for "main".
        Host.SetPlatform(RuntimePlatform.Android);
        ads.showInterstital("categorypage");
        PluginManagerAD.Instance.ShowBanner();
        ads.showRewardAd("free");
        Assert.False(ads.HasRewardAd("free"));
        Assert.Equal(0f, ads.GetPayAmount());
        Assert.Equal("", sdk.GetAdRewardID());
        Assert.Contains("AdAdapter.showInterstitial(categorypage): no ads here", Host.Log);
        Assert.Contains("AdAdapter.showBanner(TOP_CENTER, main): no ads here", Host.Log);
        Assert.Contains("AdAdapter.hasRewardAd(free): no ads here", Host.Log);
        Assert.DoesNotContain("AdAdapter.showRewardAd(free): no ads here", Host.Log);
        Assert.Contains("AdAdapter.getPayAmount: no ads here", Host.Log);
        Assert.Contains(Host.Log, l => l.StartsWith("SSCInternalAdapter.GetAdRewardId"));

        Host.StartScene("main");
        Host.Pause(true);
        Host.Pause(false);
        Host.Quit();
        // Only the Umeng lines are compared, in this exact order.
        Assert.Equal(new[] { "Umeng.Analytics.onPause", "Umeng.Analytics.onResume", "Umeng.Analytics.onKillProcess" },
            Host.Log.Where(l => l.StartsWith("Umeng")));
        Assert.Empty(Host.Exceptions);
    }
}

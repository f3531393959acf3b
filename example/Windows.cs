// The window prefabs the scripts load from Resources/Prefab/Window, and the audio mixer asset scenes and windows share.
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Null until RegisterWindows runs; the same instance reaches the Sonota window's SetVolumes
    /// and, through Title, the title controller's mixer field.
    /// </summary>
    public static AudioMixer Mixer;

    public static void RegisterWindows()
    {
        Mixer = new AudioMixer();
        // Mixer is set before the prefabs are registered, so the Sonota factory captures this
        // instance rather than null.
        WindowPrefabs.Register(Mixer);
    }
}

/// <summary>
/// Each Window call registers a factory under a Resources path that scripts load by name;
/// SimpleDialogCanvasController.Show, for one, loads "Prefab/Window/SimpleDialog Canvas".
/// </summary>
file static class WindowPrefabs
{
    public static void Register(AudioMixer mixer)
    {
        Window("SelectDialog Canvas", t =>
        {
            // Every factory adds its controller to the canvas object first, so the buttons below
            // can take its methods as click handlers and With can fill its fields.
            var c = t.gameObject.AddComponent<SelectDialogController>();
            c.With("titleLabel", Label("Title", t), "titleImage", Build.Image("Image", t, "Art/dialog_title"),
                "messageLabel", Label("Message", t), "subMessageLabel", Label("SubMessage", t),
                "cancelButton", Build.Button("Cancel", t, c.OnPressCancelButton, ""), "okButton", Build.Button("OK", t, c.OnPressOKButton, ""));
        });
        Window("SimpleDialog Canvas", t =>
        {
            var c = t.gameObject.AddComponent<SimpleDialogCanvasController>();
            c.With("image", Build.Image("Image", t), "messageLabel", Label("Message", t),
                "cancelButton", Build.Button("Cancel", t, c.OnPressCancelButton, ""), "okButton", Build.Button("OK", t, c.OnPressOKButton, ""));
        });
        Window("Sonota Canvas", t =>
        {
            var c = t.gameObject.AddComponent<SonotaCanvasController>();
            // SetVolumes sits on the window's own canvas object and gets the mixer passed to
            // Register.
            var volumes = t.gameObject.AddComponent<SetVolumes>().With("mixer", mixer);
            var slider = Build.UI<Slider>("Bgm", t);
            ((RectTransform)slider.transform).sizeDelta = new Vector2(500, 40);
            // CreateDelegate binds the method named set_masterVolume on this SetVolumes instance,
            // so the slider's float value goes straight to it; it throws ArgumentException if no
            // such method takes one float.
            slider.onValueChanged.AddListener(Method<UnityAction<float>>(volumes, "set_masterVolume"));
            var gameCenter = Build.Button("GameCenter", t, c.TappedGameCenter, "");
            // lblGameCenter needs a child named Text under the Game Center button: Find returns
            // null otherwise, and reading .gameObject then throws.
            c.With("txtTitle", Obj("Title", t), "txtGameCenter", Obj("GameCenterTitle", t), "gamecenterObj", gameCenter.gameObject,
                "lblGameCenter", gameCenter.transform.Find("Text").gameObject, "txtSound", Obj("SoundTitle", t), "bgmSlider", slider,
                "txtLocalizeTitle", Obj("LanguageTitle", t), "btnJapanese", Btn("Japanese", t, c.tappedJapanese),
                "btnEnglish", Btn("English", t, c.tappedEnglish), "btnThisApp", Btn("ThisApp", t, c.TappedThisApp),
                "btnClose", Btn("Close", t, c.ReturnGame));
            // The QueryChan button is wired to the controller but stored in no field.
            Build.Button("QueryChan", t, c.TapQueryChan);
        });
        Window("License Canvas", t =>
        {
            var c = t.gameObject.AddComponent<LicenseCanvasController>();
            c.With("txtTitle", Obj("Title", t), "txtLicense", Obj("License", t), "txtTitleOthers", Obj("OthersTitle", t),
                "txtChristmass", Obj("Christmas", t), "btnChristmass", Btn("Download", t, c.TappedChristmass),
                "txtDev", Obj("DevTitle", t), "btnClose", Btn("Close", t, c.ReturnGame),
                "btnReview", Btn("Review", t, c.TappedReview));
            Build.Button("QueryChan", t, c.TappedQueryChan);
        });
        Window("Message Canvas", t =>
        {
            var c = t.gameObject.AddComponent<MessageCanvasController>();
            c.With("titleLabel", Label("Title", t), "messageLabel", Label("Message", t), "okButton", Build.Button("OK", t, c.OnPressOKButton, "OK"));
        });
        Window("NeedEnergy Dialog", t =>
        {
            var c = t.gameObject.AddComponent<NeedEnergyDialog>();
            // The upgrade panel is a CanvasGroup child; its Text label is parented to it, not to
            // the window, and upgradeWindow gets the panel's GameObject.
            var up = Build.UI<CanvasGroup>("Upgrade", t);
            c.With("titleLabel", Label("Title", t), "titleDesc", Label("Desc", t),
                "pointTitleLabel", Label("PointTitle", t), "pointImage", Build.Image("PointImage", t, "Art/ene_coin"),
                "pointDesc", Label("PointDesc", t), "pointEneLabel", Label("PointEne", t), "pointUseLabel", Label("PointUse", t),
                "eneUpButton", Build.Button("Up", t, c.tappedEneUpButton), "eneDownButton", Build.Button("Down", t, c.tappedEneDownButton),
                "pointButton", Build.Button("PointButton", t, c.OnPressPointButton), "pointButtonLabel", Label("PointButtonLabel", t),
                "adsTitleLabel", Label("AdsTitle", t), "adsImage", Build.Image("AdsImage", t, "Art/ene_movie"),
                "adsDesc", Label("AdsDesc", t), "adsDescOnryo", Label("AdsDescOnryo", t), "adsButton", Build.Button("AdsButton", t, c.OnPressAdsButton),
                "adsUseLabel", Label("AdsUse", t), "adsButtonLabel", Label("AdsButtonLabel", t),
                "parGetPoint", Build.UI<ParticleSystem>("GetPoint", t), "upgradeWindow", up.gameObject, "upgradeWindowText", Label("Text", up.transform));
            // Close runs the controller's cancel handler and, like QueryChan in the other windows,
            // is stored in no field.
            Build.Button("Close", t, c.OnPressCancelButton);
        });
    }

    // A window prefab: a canvas named as its Resources file without " Canvas"/" Dialog", filled by make.
    static void Window(string file, Action<Transform> make)
    {
        Build.Prefab("Prefab/Window/" + file, () =>
        {
            // The canvas name is the file name up to its first space: "SelectDialog Canvas" gives
            // "SelectDialog", and "NeedEnergy Dialog" gives "NeedEnergy".
            var canvas = Build.Canvas(file.Split(' ')[0]);
            make(canvas.transform);
            return canvas.gameObject;
        });
    }

    /// <summary>
    /// Obj and Btn hand back GameObjects for the fields that take one, while Label keeps the Text
    /// component.
    /// </summary>
    static Text Label(string name, Transform parent) => Build.Text(name, parent);
    static GameObject Obj(string name, Transform parent) => Build.Text(name, parent).gameObject;
    static GameObject Btn(string name, Transform parent, UnityAction onClick) => Build.Button(name, parent, onClick, "").gameObject;

    // A method group of target as a delegate, so Instantiate rebinds it to the clone.
    static D Method<D>(object target, string method) where D : Delegate => (D)Delegate.CreateDelegate(typeof(D), target, method);
}

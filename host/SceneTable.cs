using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the scripts' serialized fields cannot say about the scene. SceneBuilder makes every object
/// from the fields; this table only adds to it. A key names a script ("LoadingUI": the object that
/// holds it) or one of its fields ("GameUI.distances": the object made for it); a key may list
/// several, separated by spaces, where ".field" is a field of the script named just before.
/// </summary>
public static class SceneTable
{
    // UI sits far from the world, so no trigger of the world ever overlaps it.
    static readonly Vector3 Ui = new Vector3(10000f, 0f, 0f);

    public static readonly Dictionary<string, Spec> Specs = Expand(new Dictionary<string, Spec>
    {
        // The root and the scene's parts
        ["WindIsComing.Popup"] = new Spec { Name = "PopupManager" },
        ["MainScene.Loading .Common .Game .Title .Sky .Sound"] = new Spec { At = Ui },
        ["CameraManager.uiCamera"] = new Spec { At = new Vector3(10000f, 0f, -1000f), With = new[] { Part.Of<Camera>("orthographic", true, "orthographicSize", 640f) } },
        ["CameraManager.worldCamera"] = new Spec { Link = "GliderCamera.gliderCamera" },
        ["EffectManager.gliderCamera"] = new Spec { Link = "GliderCamera.gliderCamera" },
        ["EffectManager.uiCamera"] = new Spec { Link = "CameraManager.uiCamera" },
        ["ItemManager.itemPivot"] = new Spec { Link = "GliderManager.itemPivot" },

        // Components beside a script
        ["LoadingUI"] = new Spec { With = new[] { Part.Of<BoxCollider>("size", new Vector3(720f, 1280f, 1f)) } },
        ["SkyUI"] = new Spec { With = new[] { Part.Of<UIPanel>() } },
        ["Effects"] = new Spec { With = new[] { Part.Of<UISprite>() } },
        ["GliderAnimator GliderDummyAnimator"] = new Spec { With = new[] { Part.Of<Animator>() } },
        ["GliderGrid"] = new Spec { With = new[] { Part.Of<UICenterOnChild>() } },
        ["GliderSlot"] = new Spec { With = new[] { Part.Of<UIDragScrollView>() } },
        ["GliderDummy"] = new Spec { With = new[] { Part.Of<Rigidbody>("useGravity", false) } },
        ["GameOverUI GamePauseUI GameContinueUI TitleLoginUI TitleSettingUI TitleShopUI AdsFailPopup GameExitPopup LoginFailPopup DataLoadFailPopup PurchaseFailPopup PurchaseSuccessPopup PurchaseAlreadyPopup DataResetPopup RestoreSuccessPopup RestoreFailPopup GetDiaPopup"] = new Spec { With = new[] { Part.Of<UIWidget>() } },
        ["GliderManager.glider"] = new Spec { With = new[] { Part.Of<Rigidbody>("useGravity", false), Part.Of<BoxCollider>() } },
        // Catches the diamonds the glider passes through (they spawn within x -5..5).
        ["GliderManager.gliderCollider"] = new Spec { With = new[] { Part.Of<Rigidbody>("isKinematic", true, "useGravity", false), Part.Of<BoxCollider>("size", new Vector3(5f, 3f, 3f)) } },
        ["GliderTrail.right .left"] = new Spec { With = new[] { Part.Of<TrailRenderer>() } },

        // Arrays
        ["SoundManager.bgmClip"] = new Spec { Items = Numbered("Bgm", 8), Seconds = 120f },
        ["SoundManager.getDiaAudioSource"] = new Spec { Items = Numbered("GetDia", 8), Seconds = 1f },
        ["SoundManager.effectAudioSource"] = new Spec { Items = new[] { "Wind" }, Seconds = 1f },
        ["SkyUI.TimeEffects"] = new Spec { Items = Enum.GetNames(typeof(GameConsts.TIME_EFFECT)) },
        ["EffectManager.HudEffectPrefab"] = new Spec { Items = Enum.GetNames(typeof(GameConsts.HUD_EFFECT)), Prefab = typeof(GameObject) },
        ["EffectManager.BackGroundEffectPrefab"] = new Spec { Items = Enum.GetNames(typeof(GameConsts.BACKGROUND_EFFECT))[1..10], Prefab = typeof(GameObject) },
        ["GroundManager.distances"] = new Spec { Items = Numbered("Distance", 2), Index = "idx" },
        ["GroundManager.distancesPivot"] = new Spec { Items = Numbered("DistancePivot", 2), Holder = "distances" },
        ["GameUI.distances"] = new Spec { Items = Numbered("Distance", 2) },
        ["GameUI.distancesLabel"] = new Spec { Items = Numbered("DistanceLabel", 2), Holder = "distances" },

        // Prefabs (assets)
        ["EffectManager.openEffectPrefab .getDiaEffectPrefab .getGiftEffectPrefab"] = new Spec { Prefab = typeof(GameObject) },
        ["GliderManager.gliderModelBasePrefab GliderDummy.gliderModelBasePrefab"] = new Spec { Prefab = typeof(GliderModelBase) },
        ["GliderGrid.gliderSlotPrefab"] = new Spec { Prefab = typeof(GliderSlot) },
        ["ItemManager.diaPrefab"] = new Spec { Prefab = typeof(ItemDia), With = new[] { Part.Of<BoxCollider>("isTrigger", true) } },
        ["GroundManager.groundPrefab"] = new Spec { Prefab = typeof(GroundBase) },
        ["CloudManager.cloudPrefab"] = new Spec { Prefab = typeof(CloudBase), With = new[] { Part.Of<Rigidbody>("useGravity", false) } },

        // Set at run time, not in the scene
        ["GliderManager.gliderModelBase"] = new Spec { Skip = true },

        // Holders: what a widget sits in, so it shows exactly when that does
        ["GliderManager.gliderAnimator"] = new Spec { Holder = "glider" },
        ["GliderDummy.anchor"] = new Spec { Holder = "gliderAnimator" },
        ["CloudBase.renderer"] = new Spec { Holder = "anchor" },
        ["CommonUI.getDia"] = new Spec { Holder = "getDiaUIWiget" },
        ["CommonUI.getDiaLabel"] = new Spec { Holder = "getDia" },
        ["GameUI.altitudeLabel"] = new Spec { Holder = "altitude" },
        ["GamePlayUI.windSprite .windLabel .renderer"] = new Spec { Holder = "wind" },
        ["GameOverUI.adsButton"] = new Spec { Holder = "ads" },
        ["GameOverUI.giftButton"] = new Spec { Holder = "gift" },
        ["GameOverUI.replayButton"] = new Spec { Holder = "Replay" },
        ["GameOverUI.homeButton"] = new Spec { Holder = "Home" },
        ["GameOverUI.starButton"] = new Spec { Holder = "Star" },
        ["GameOverUI.shareButton"] = new Spec { Holder = "Share" },
        ["GameOverUI.leaderboardButton"] = new Spec { Holder = "Leaderboard" },
        ["TitleUI.playButton .settingButton .shopButton"] = new Spec { Holder = "startUI" },
        ["TitleSettingUI.bgmButton .soundButton .vibButton .creditButton .myInfoButton .helpButton .noAds .restore .reset .signOut"] = new Spec { Holder = "menu" },
        ["TitleSettingUI.noAdsButton"] = new Spec { Holder = "noAds" },
        ["TitleSettingUI.restoreButton"] = new Spec { Holder = "restore" },
        ["TitleSettingUI.resetButton"] = new Spec { Holder = "reset" },
        ["TitleSettingUI.signOutButton"] = new Spec { Holder = "signOut" },
        ["TitleSettingUI.myDataNameLabel .myDataInfoLabel"] = new Spec { Holder = "myInfo" },
        ["TitleShopUI.adsButton"] = new Spec { Holder = "ads" },
        ["TitleShopUI.gliderGrid .gliderSpeed .gliderWeight"] = new Spec { Holder = "gliderSlots" },
        ["GliderSlot.gliderTween"] = new Spec { Holder = "gliderPivot" },
        ["GliderSlot.buttonTween .ads .dia .play .unSelect .star .share .noAds"] = new Spec { Holder = "buttonPivot" },
        ["GliderSlot.adsButton .adsPrice"] = new Spec { Holder = "ads" },
        ["GliderSlot.diaButton .diaPrice"] = new Spec { Holder = "dia" },
        ["GliderSlot.playButton"] = new Spec { Holder = "play" },
        ["GliderSlot.unSelectButton"] = new Spec { Holder = "unSelect" },
        ["GliderSlot.starButton"] = new Spec { Holder = "star" },
        ["GliderSlot.shareButton"] = new Spec { Holder = "share" },
        ["GliderSlot.noAdsButton"] = new Spec { Holder = "noAds" },

        // Art that has no label of its own, drawn as one so that `screen` shows it
        ["TitleSettingUI.bgmOff .soundOff .vibOff"] = new Spec { Holder = "menu", With = new[] { Part.Of<UILabel>("text", "off") } },
        ["TitleSettingUI.credit"] = new Spec { With = new[] { Part.Of<UILabel>("text", "credit text") } },
        ["TitleHelpUI"] = new Spec { With = new[] { Part.Of<UILabel>("text", "help text") } },
        ["GamePlayTutorialUI.text"] = new Spec { With = new[] { Part.Of<UILabel>("text", "tap text") } },
        ["TitleUI.appInfo"] = new Spec { With = new[] { Part.Of<UILabel>("text", "no ads text") } },
    });

    /// <summary>
    /// Resources.Load paths: {0} is the number from First to Last; Script goes on the root, Mesh
    /// names a child with a MeshRenderer.
    /// </summary>
    public static readonly Res[] Resources =
    {
        new Res { Path = "Prefabs/Glider/glider_{0:00}", First = 0, Last = 34, Mesh = "Mesh" },
        new Res { Path = "Prefabs/Glider/GliderTrail", Script = typeof(GliderTrail) },
        new Res { Path = "Prefabs/Glider/GliderDummyTrail", Script = typeof(GliderTrail) },
        new Res { Path = "Prefabs/GliderDummy", Script = typeof(GliderDummy) },
        new Res { Path = "Prefabs/Ground/Bake_Tree_{0:00}", First = 0, Last = 14, Script = typeof(TreeShadow) },
        new Res { Path = "Prefabs/Ground/Bake_Shadow_{0:00}", First = 1, Last = 3, Script = typeof(GroundShadow) },
    };

    /// <summary>Lengths in seconds of the blank animation clips.</summary>
    public static readonly Dictionary<string, float> Clips = new Dictionary<string, float>
    {
        ["0_idle"] = 2f, ["0_idle1"] = 2f, ["0_idle2"] = 2f, ["0_idle3"] = 2f, ["0_idle4"] = 2f,
        ["1_perfect_combo"] = 3.5f, ["1_perfect"] = 2.5f, ["1_perfect2"] = 2.5f, ["1_perfect3"] = 2.5f,
        ["2_excellent"] = 2f, ["2_excellent2"] = 2f, ["2_excellent3"] = 2f,
        ["3_great"] = 1.5f, ["3_great2"] = 1.5f, ["3_great3"] = 1.5f,
        ["4_good"] = 1f, ["4_good2"] = 1f, ["4_good3"] = 1f,
        ["5_nice"] = 1f, ["5_nice2"] = 1f, ["5_nice3"] = 1f,
        ["6_miss"] = 1.5f, ["7_landing"] = 3f, ["8_takeoff"] = 2f,
    };

    /// <summary>Abstract field types get these components.</summary>
    public static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type>
    {
        [typeof(Renderer)] = typeof(MeshRenderer),
        [typeof(Collider)] = typeof(BoxCollider),
    };

    public static Spec Find(string key)
    {
        Spec spec;
        return Specs.TryGetValue(key, out spec) ? spec : Spec.None;
    }

    static string[] Numbered(string name, int count)
    {
        string[] names = new string[count];
        for (int i = 0; i < count; i++)
        {
            names[i] = name + "_" + i;
        }
        return names;
    }

    static Dictionary<string, Spec> Expand(Dictionary<string, Spec> table)
    {
        Dictionary<string, Spec> specs = new Dictionary<string, Spec>();
        foreach (KeyValuePair<string, Spec> entry in table)
        {
            string script = null;
            foreach (string word in entry.Key.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                string key = word.StartsWith(".") ? script + word : word;
                int dot = key.IndexOf('.');
                script = dot < 0 ? key : key.Substring(0, dot);
                specs.Add(key, entry.Value);
            }
        }
        return specs;
    }
}

public class Spec
{
    public static readonly Spec None = new Spec();

    public string Name;         // object name instead of the field's name in PascalCase
    public string[] Items;      // an array's elements, by name
    public string Holder;       // field (or new child of that name) of the same script to sit in
    public Part[] With;         // components on the object, beside its script
    public Type Prefab;         // made as an asset with this script (GameObject: none)
    public string Link;         // "Script.field" whose value this field shares
    public bool Skip;           // left empty
    public string Index;        // int field of each array element that gets its index
    public Vector3? At;         // local position
    public float Seconds = 1f;  // length of the silent audio clips
}

public class Part
{
    public Type Type;
    public object[] Values;     // property or field name, value, ...

    public static Part Of<T>(params object[] values) where T : Component
    {
        return new Part { Type = typeof(T), Values = values };
    }
}

public class Res
{
    public string Path;
    public int First;
    public int Last;
    public Type Script;
    public string Mesh;
}

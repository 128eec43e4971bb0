// Stands in for the Unity scene and its prefabs (the editor's scene file can't be had here):
// builds them in code, in their plainest working form, wired before they are activated.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>
    /// Registers prefabs first, so Resources.Load can find them as soon as the components wake.
    /// Then builds managers, sound, start spots, camera, title and UI under one root.
    /// </summary>
    public static void Load()
    {
        // Layers 8 and 9 are named before any code looks them up by name.
        LayerMask.SetLayerName(8, "player");
        LayerMask.SetLayerName(9, "preview");
        RegisterPrefabs();

        // Built inactive and wired, then activated at once, as a loaded scene wakes up.
        var scene = new GameObject("Scene");
        scene.SetActive(false);
        var root = scene.transform;

        Make<SceneManager>("SceneManager", root);
        Make<GlobalData>("GlobalData", root);
        Make<MainThreadDispatcher>("MainThreadDispatcher", root);
        Make<MClient>("MClient", root);
        Make<SocialManager>("SocialManager", root);
        Make<AdManager>("AdManager", root);
        Make<ObjectPool>("ObjectPool", root);

        var sound = Make<SoundManager>("SoundManager", root);
        sound.MusicSource = sound.gameObject.AddComponent<AudioSource>();
        var clips = new List<AudioClip>();
        // One silent clip per TSound value, named after it, so every sound name has a clip.
        foreach (TSound s in System.Enum.GetValues(typeof(TSound)))
        {
            clips.Add(new AudioClip { name = s.ToString() });
        }
        sound.clips = clips.ToArray();

        var setting = Make<SettingManager>("SettingManager", root);
        setting.WinnerPath = Make<CPC_CameraPath>("WinnerPath", root);
        // Five start spots: the centre, and four corners 6 units out on each axis, which lie on
        // the long top and bottom panels.
        var spots = new[] { new Vector3(0, 0, 0), new Vector3(-6, 0, 6), new Vector3(6, 0, 6), new Vector3(-6, 0, -6), new Vector3(6, 0, -6) };
        setting.StartPositions = new Transform[spots.Length];
        for (int i = 0; i < spots.Length; i++)
        {
            setting.StartPositions[i] = Make("StartPosition" + i, root).transform;
            setting.StartPositions[i].position = spots[i];
        }

        var cameraController = Make<CameraController>("CameraController", root);
        cameraController.MainCamera = Make<Camera>("Main Camera", root);
        cameraController.MainCamera.tag = "MainCamera";
        // From the origin, this equals CameraController's default offset.
        cameraController.MainCamera.transform.position = new Vector3(0, 12, -6);

        var title = Make<TitleDummy>("TitleDummy", root);
        title.CharacterDummy = Make("CharacterDummy", title.transform);
        // The title dummy starts hidden, with its character holder as an empty child.
        title.gameObject.SetActive(false);

        BuildUI(root, title);
        scene.SetActive(true);
    }

    static void BuildUI(Transform root, TitleDummy title)
    {
        var ui = Make<UIManagers>("UIManagers", root);
        var canvas = ui.transform;

        ui.SplashUI = Make("SplashUI", canvas);
        MakeText("SplashText", ui.SplashUI.transform, "Snowball Battle");

        var nick = Make<NickNameUI>("NickNameUI", canvas);
        // The nickname input is a bare InputField that the console's type command can fill by
        // name.
        nick.NickName = Make<InputField>("NickNameInput", nick.transform);
        MakeButton("Submit", nick.transform, nick.OnSubmit);
        ui.NickNameUI = nick.gameObject;

        var start = Make<StartUI>("StartUI", canvas);
        var st = start.transform;
        start.Title = title;
        start.CharacterName = MakeText("CharacterName", st);
        start.NickName = MakeText("NickName", st);
        start.RatingText = MakeText("RatingText", st);
        start.GemCount = MakeText("GemCount", st);
        start.RankImage = Make<Image>("RankImage", st);
        start.Rank = Make<Image>("Rank", st);
        start.GainRating = MakeText("GainRating", st);
        start.TotalRating = MakeText("TotalRating", st);
        start.LockedImage = Make<Image>("LockedImage", st).gameObject;
        MakeButton("Lock", start.LockedImage.transform, start.OnClickLockButton);
        start.GemLockedImage = Make<Image>("GemLockedImage", st).gameObject;
        // Purchase and Start are kept as GameObjects, and the start screen swaps its enable and
        // disable sprites from icon resources.
        start.Purchase = MakeButton("Purchase", st, start.OnClickPurcahse).gameObject;
        start.StartButton = MakeButton("Start", st, start.OnClickStart).gameObject;
        start.EnableSprite = Resources.Load<Sprite>("icon/Button_Enable");
        start.DiableSprite = Resources.Load<Sprite>("icon/Button_Disable");
        MakeButton("Left", st, start.OnClickLeft);
        MakeButton("Right", st, start.OnClickRight);
        MakeButton("LeaderBoard", st, start.OnClickLeaderBoard);
        MakeButton("GainGem", st, start.OnClickGainGem);
        MakeButton("Rename", st, start.OnClickRename);
        MakeButton("Home", st, start.OnClickHome);
        ui.StartUI = start.gameObject;

        var game = Make<GameUI>("GameUI", canvas);
        var gt = game.transform;
        game.FullImage = Make<Image>("FullImage", gt);
        game.LoadingText = Make<Image>("LoadingText", gt);
        game.RankIcon = Make<Image>("RankIcon", gt);
        // Restart is wired to the exit handler.
        game.Restart = MakeButton("Restart", gt, game.OnClickExit);
        game.NextPlayer = MakeButton("NextPlayer", gt, game.OnClickNextPlayer);
        game.SkipLoading = MakeButton("SkipLoading", gt, game.OnClickSkipLoading);
        game.CountDown3 = Make<Image>("CountDown3", gt);
        game.CountDown2 = Make<Image>("CountDown2", gt);
        game.CountDown1 = Make<Image>("CountDown1", gt);
        game.CountDown0 = Make<Image>("CountDown0", gt);
        game.WinnerImage = Make<Image>("WinnerImage", gt);
        game.NavigationUI = Make<NaviUI>("NaviUI", gt);
        game.NavigationUI.Players = new List<Player>();
        // Four arrow images for navigation. The player list starts empty.
        game.NavigationUI.Arrows = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            game.NavigationUI.Arrows[i] = Make<Image>("Arrow" + i, game.NavigationUI.transform);
        }
        ui.GameUI = game.gameObject;

        // The message box has two sub-panels, Rate and Berry, each with its own text.
        var box = Make<MessageBox>("MessageBox", canvas);
        box.Rate = Make("Rate", box.transform);
        box.RateText = MakeText("RateText", box.Rate.transform);
        box.Berry = Make("Berry", box.transform);
        box.BerryText = MakeText("BerryText", box.Berry.transform);
        MakeButton("Ok", box.transform, box.OnClickOk);
        MakeButton("Cancel", box.transform, box.OnClickCancel);
        ui.MessageBox = box;

        // Every panel starts hidden. The console only finds active objects, so a panel's buttons
        // respond only once it is shown.
        foreach (var panel in new[] { ui.SplashUI, ui.NickNameUI, ui.StartUI, ui.GameUI, box.gameObject })
        {
            panel.SetActive(false);
        }
    }

    static void RegisterPrefabs()
    {
        // The name tag carries a TextMeshPro label and a rank icon, so both references are filled
        // before it is copied.
        var nameTag = Prefab<PlayerName>("PlayerName");
        nameTag.text = Make<TMPro.TextMeshPro>("Text", nameTag.transform);
        nameTag.rankIcon = Make<SpriteRenderer>("RankIcon", nameTag.transform);
        Resources.Register("prefab/PlayerName", nameTag.gameObject);

        var popup = Prefab<MessagePopup>("MessagePopup");
        popup.gameObject.AddComponent<Animator>();
        popup.MessageText = MakeText("MessageText", popup.transform);
        Resources.Register("prefab/MessagePopup", popup.gameObject);

        // The hit effect is an empty object. Prefab<Transform> returns the Transform every
        // GameObject already has.
        Resources.Register("effect/AttackedEffect", Prefab<Transform>("AttackedEffect").gameObject);

        foreach (var character in new[] { "Penguin", "Bear", "Fox", "Yeti" })
        {
            // Each character model is just an Animator, which is what the player's animation calls
            // need from its Root.
            Resources.Register("model/" + character, Prefab<Animator>(character).gameObject);
        }

        foreach (var ballName in new[] { "SnowBall", "IceBall" })
        {
            var ball = Prefab<SnowBall>(ballName);
            ball.tag = "SnowBall";
            var sphere = ball.gameObject.AddComponent<SphereCollider>();
            // A trigger sphere on a kinematic body without gravity moves only when its transform
            // is moved, and still raises trigger events against players and the dead area.
            sphere.isTrigger = true;
            sphere.radius = 0.5f;
            var body = ball.gameObject.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            Resources.Register("ball/" + ballName, ball.gameObject);
        }

        // Four outer panels drop in GroundPanalty order; the centre one stays.
        var map = Prefab<Transform>("map");
        // Panel tops sit at height 0. The top and bottom strips span x -12..12, the side squares x
        // 4..12 and -12..-4, and the centre -4..4 on both axes.
        Ground("Ground_01", map, new Vector3(0, -0.5f, 8), new Vector3(24, 1, 8));
        Ground("Ground_02", map, new Vector3(0, -0.5f, -8), new Vector3(24, 1, 8));
        Ground("Ground_03", map, new Vector3(8, -0.5f, 0), new Vector3(8, 1, 8));
        Ground("Ground_04", map, new Vector3(-8, -0.5f, 0), new Vector3(8, 1, 8));
        Ground("Ground_05", map, new Vector3(0, -0.5f, 0), new Vector3(8, 1, 8));
        // A 200 by 200 trigger spanning heights -9 to -7 catches anything that falls off. Its tag
        // is what the player's trigger check looks for.
        var dead = Ground("DeadArea", map, new Vector3(0, -8, 0), new Vector3(200, 2, 200));
        dead.isTrigger = true;
        dead.tag = "DeadArea";
        Resources.Register("map/map", map.gameObject);
    }

    static BoxCollider Ground(string name, Transform map, Vector3 position, Vector3 size)
    {
        var box = Make<BoxCollider>(name, map);
        box.transform.localPosition = position;
        box.size = size;
        return box;
    }

    /// <summary>
    /// Prefabs stay inactive, so their components don't wake until an instance is made.
    /// </summary>
    static T Prefab<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        // Passing false keeps the local position, rotation and scale, so a child starts at its
        // parent's origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text MakeText(string name, Transform parent, string text = "")
    {
        var label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        var button = Make<Button>(name, parent);
        // The Image gives each button a graphic. The console's show command lists any object with
        // a Button by its bracketed name.
        button.gameObject.AddComponent<Image>();
        button.onClick.AddListener(onClick);
        return button;
    }
}

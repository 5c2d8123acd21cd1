// The host's part that a scene file does in the engine: builds each scene's objects under the names
// that the scripts look up. Missing art is a blank placeholder, an object with a Renderer.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>The panels of the current scene, and the object that moves in the Robot and Test scenes.</summary>
    public static GameObject[] panels = new GameObject[0];
    public static GameObject moving;

    public static void Register()
    {
        Engine.Register("Demo02", Demo02);
        Engine.Register("Demo01", Demo01);
        Engine.Register("Robot", RobotScene);
        Engine.Register("Test", TestScene);
    }

    /// <summary>Runs one frame, and the new scene's first frame when it loaded one.</summary>
    public static void Step()
    {
        if (Engine.Frame()) Engine.Frame();
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.deltaTime); i++) Step();
    }

    /// <summary>Clicks the active object of that name; false when there is none.</summary>
    public static bool Click(string name)
    {
        var go = GameObject.Find(name);
        if (go) Engine.Click(go);
        return go;
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent ? parent.transform : null;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static GameObject Art(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = Make(name, parent, x, y, z);
        go.AddComponent<Renderer>();
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        var go = Make(name, parent);
        go.AddComponent<UILabel>().text = text;
        return go;
    }

    static void Audio()
    {
        var go = Make("AudioManager");
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioManager>();
    }

    static void Demo02()
    {
        var root = Make("StartUI");
        var ui = root.AddComponent<StartUI>();
        ui.MainUI = Make("MainUI", root);
        Make("StartGame", ui.MainUI);
        Make("HowToPlay", ui.MainUI);
        Make("ScouseButton", ui.MainUI);
        var sound = Make("SoundC&K", ui.MainUI);
        sound.tag = "ON";
        sound.AddComponent<UISprite>().spriteName = "btn_mute_off";
        ui.HowToPlayUI = Make("HowToPlayUI", root);
        Make("Return", ui.HowToPlayUI);
        ui.ScouseUI = Make("ScouseUI", root);
        Label("one", ui.ScouseUI, "");
        Label("two", ui.ScouseUI, "");
        Label("three", ui.ScouseUI, "");
        Make("OK", ui.ScouseUI);
        Audio();
        panels = new[] { ui.MainUI, ui.HowToPlayUI, ui.ScouseUI };
    }

    static void Demo01()
    {
        var manager = Make("Manager");
        var creat = manager.AddComponent<CreatStone>();
        creat.Height = 10;
        creat.Width = 5;
        creat.HowLongToCreat = 1;
        creat.prefabs_Stone = Engine.MakePrefab(Stone());
        manager.AddComponent<ConnectChecker>().effect = new[] { "Blue", "Green", "Red", "Black", "Yellow" }
            .Select(c => Engine.MakePrefab(Art(c + "Effect"))).ToArray();
        manager.AddComponent<InitializationAll>();
        Make("Effect", manager);

        // Place p stands above column 4 - p, whose stones are at x = p - 4; row 0 is at y = 10.
        var robot = Make("Robot", null, -3, 10.55f);
        robot.AddComponent<Animator>();
        var player = robot.AddComponent<Player>();
        player.movePos = Enumerable.Range(0, 5).Select(p => Make("Place" + p, null, p - 4, 11).transform).ToArray();
        player.m_LeftHandIK = Make("LeftHandTarget", robot, -3.3f, 11, -0.5f);
        player.m_RightHandIK = Make("RightHandTarget", robot, -2.7f, 11, -0.5f);
        Art("CatchSton", robot, -3, 11, -0.5f).AddComponent<CatchSton>();
        Audio();

        var root = Make("UI Root");
        root.AddComponent<GameUI>();
        var game = Make("GameUI", root);
        Label("FenShu", game, "0");
        Make("HealthSlider", game).AddComponent<UISlider>().value = 1;
        Make("Left", game);
        Make("Right", game);
        Label("Catch", game, "Catch");
        Make("Close", game);
        var end = Make("EndUI", root);
        Make("ResetBTN", end);
        panels = new[] { game, end };
    }

    /// <summary>The stone: its cell, and in front of it the StoneTween visual with four border pieces.</summary>
    static GameObject Stone()
    {
        var stone = Art("Stone");
        stone.tag = "Ston";
        stone.AddComponent<ItemCollecter>();
        var tween = Art("StoneTween", stone, 0, 0, -2);
        tween.AddComponent<ItemView>().biankuang = new[] { "BorderTop", "BorderRight", "BorderBottom", "BorderLeft" }
            .Select(n => Art(n, tween, 0, 0, -2)).ToArray();
        return stone;
    }

    static void RobotScene()
    {
        moving = Art("Robot");
        moving.AddComponent<Animator>();
        var robot = moving.AddComponent<Robot>();
        robot.a = Make("A", null, 5).transform;
        robot.b = Make("B", null, -5).transform;
        panels = new GameObject[0];
    }

    static void TestScene()
    {
        moving = Art("Test");
        moving.AddComponent<Test>().paths = new[] { Make("P0", null, 0, 5), Make("P1", null, 10, 5), Make("P2", null, 10, 15) }
            .Select(p => p.transform).ToArray();
        panels = new GameObject[0];
    }
}

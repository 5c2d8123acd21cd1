using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene through the example's builders, with a saved-score file of the tests' own.</summary>
public static class Play
{
    public static void Start(string scene)
    {
        Engine.prefsFile = Path.Combine(Path.GetTempPath(), "stone-game-tests.txt");
        File.Delete(Engine.prefsFile);
        AudioListener.volume = 1;
        Scenes.Register();
        Engine.Load(scene);
        Scenes.Step();
    }

    public static void Key(KeyCode key)
    {
        Engine.Press(key);
        Scenes.Step();
    }

    public static void Click(string name)
    {
        Assert.True(Scenes.Click(name), name + " is not shown");
        Scenes.Step();
    }

    public static GameObject[,] Stones { get { return GameObject.Find("Manager").GetComponent<CreatStone>().stonArray; } }

    public static CreatStone.COLORTYPE ColorAt(int row, int col) { return Stones[row, col].GetComponent<ItemCollecter>().m_colorType; }

    /// <summary>Four colours that touch no equal neighbour, repeating every four rows; black is left for groups.</summary>
    public static CreatStone.COLORTYPE Background(int row, int col) { return (CreatStone.COLORTYPE)((row + 2 * col) % 4); }

    /// <summary>Colours the board by Background, and the given cells black.</summary>
    public static void SetBoard(params (int row, int col)[] black)
    {
        for (int r = 0; r < 17; r++)
            for (int c = 0; c < 5; c++)
                Stones[r, c].GetComponent<ItemCollecter>().setColorType(black.Contains((r, c)) ? CreatStone.COLORTYPE.Black : Background(r, c));
    }

    public static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

    public static float Energy { get { return GameObject.Find("HealthSlider").GetComponent<UISlider>().value; } }

    public static bool Shown(string name) { return GameObject.Find(name); }

    public static Player Robot { get { return GameObject.Find("Robot").GetComponent<Player>(); } }
}

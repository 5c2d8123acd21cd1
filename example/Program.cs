// The host program: loads Demo02 (or the scene named by the first argument), reads one command a
// line from standard input (click NAME, key KEY, wait SECONDS), runs a frame after each and prints
// what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Demo02");
        Scenes.Step();
        Console.Write(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2);
            var arg = words.Length > 1 ? words[1].Trim() : "";
            if (words[0] == "click")
            {
                if (!Scenes.Click(arg))
                {
                    Console.WriteLine("no active object named '" + arg + "'");
                    continue;
                }
            }
            else if (words[0] == "key" && Enum.TryParse(arg, out KeyCode key))
                Engine.Press(key);
            else if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                Scenes.Run(seconds);
            else
            {
                Console.WriteLine("unknown command '" + line + "': use click NAME, key KEY or wait SECONDS");
                continue;
            }
            Scenes.Step();
            Console.Write(Screen());
        }
    }

    /// <summary>The scene's name, the board and robot in the game, the moving object elsewhere, then the UI.</summary>
    public static string Screen()
    {
        var lines = new List<string> { "== " + Engine.sceneName + " ==" };
        var manager = GameObject.Find("Manager");
        var board = manager ? manager.GetComponent<CreatStone>().stonArray : null;
        if (board != null)
        {
            for (int row = 0; row < 10; row++)
                lines.Add(string.Concat(Enumerable.Range(0, 5).Select(col => Letter(board[row, col].transform.FindChild("StoneTween").GetComponent<Renderer>()))));
            var robot = GameObject.Find("Robot");
            var player = robot.GetComponent<Player>();
            var ik = robot.GetComponent<Animator>().GetIKPositionWeight(AvatarIKGoal.LeftHand) > 0 ? ", hands on it by IK" : "";
            lines.Add("robot at place " + player.nowMovePos + ", carrying " + GameObject.Find("CatchSton").GetComponent<CatchSton>().ColorType + ik);
        }
        if (Scenes.moving)
        {
            var animator = Scenes.moving.GetComponent<Animator>();
            var states = new[] { "IdleToWalk", "IdleToYay" }.Where(s => animator && animator.GetBool(s));
            lines.Add(string.Join(" ", new[] { Scenes.moving.name, "at", Scenes.moving.transform.position.ToString() }.Concat(states)));
        }
        lines.AddRange(Engine.All<UILabel>().Select(l => l.gameObject.name + ": " + l.text));
        lines.AddRange(Engine.All<UISlider>().Select(s => s.gameObject.name + ": " + s.value.ToString("0.00", CultureInfo.InvariantCulture)));
        lines.AddRange(Engine.All<UISprite>().Select(s => s.gameObject.name + ": sprite " + s.spriteName));
        if (Scenes.panels.Length > 0)
            lines.Add("shown: " + string.Join(", ", Scenes.panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
        return string.Join("\n", lines) + "\n";
    }

    static char Letter(Renderer renderer)
    {
        if (!renderer.enabled) return '.';
        var color = renderer.material.color;
        return color.Equals(Color.green) ? 'G' : color.Equals(Color.yellow) ? 'Y' : color.Equals(Color.red) ? 'R' : color.Equals(Color.blue) ? 'B' : 'K';
    }
}

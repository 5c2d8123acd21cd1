/*
 * Checks the game scene's stone board: its size and colours, how the text screen draws it, and
 * what Space does when equal stones touch (score, effects, sound, refill, energy), plus shifting
 * one column up and back down. Each test restarts the scene with Play.Start and paints a known
 * board with Play.SetBoard. Background never gives two neighbours the same colour: rows differ by
 * 1 and columns by 2, modulo 4. So only the cells a test makes black can form a group.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    [Fact]
    public void The_board_has_17_rows_of_5_coloured_stones_and_the_screen_shows_10()
    {
        Play.Start("Demo01");
        Assert.Equal(new[] { 17, 5 }, new[] { Play.Stones.GetLength(0), Play.Stones.GetLength(1) });
        var colours = Play.Stones.Cast<GameObject>().Select(s => s.GetComponent<ItemCollecter>().m_colorType).ToList();
        Assert.DoesNotContain(CreatStone.COLORTYPE.transparent, colours);
        Assert.Equal(5, colours.Distinct().Count());
        // Screen lines of exactly five letters from GYRBK are board rows, and only ten of the 17
        // appear. Each letter is "GYRBK" indexed by the colour's enum value.
        var rows = Program.Screen().Split('\n').Where(l => l.Length == 5 && l.All(ch => "GYRBK".Contains(ch))).ToList();
        Assert.Equal(10, rows.Count);
        for (int r = 0; r < 10; r++)
            for (int c = 0; c < 5; c++)
                Assert.Equal("GYRBK"[(int)Play.ColorAt(r, c)], rows[r][c]);
    }

    [Fact]
    public void Space_clears_a_group_of_four_scores_it_and_refills_the_board()
    {
        Play.Start("Demo01");
        // Rows 5 to 8 of column 0 make one vertical group of four.
        Play.SetBoard((5, 0), (6, 0), (7, 0), (8, 0));
        var effects = GameObject.Find("Effect").transform;
        Play.Key(KeyCode.Space);
        // A group of four scores one point a stone.
        Assert.Equal("4", Play.Text("FenShu"));
        // Each cleared stone leaves one renderer under Effect until the refill runs.
        Assert.Equal(4, Engine.All<Renderer>().Count(r => r.transform.parent == effects));
        Assert.Equal(CreatStone.COLORTYPE.transparent, Play.ColorAt(5, 0));
        Assert.True(GameObject.Find("AudioManager").GetComponent<AudioSource>().timesHeard > 0);

        // After three seconds of game time the board equals Background again, because the four
        // rows above row 9 close up. Background repeats every four rows, so row 5 takes old row 9,
        // and (9 + 0) % 4 equals (5 + 0) % 4 = 1.
        Scenes.Run(3);
        Assert.Equal(0, Engine.All<Renderer>().Count(r => r.transform.parent == effects));
        for (int r = 0; r < 10; r++)
            for (int c = 0; c < 5; c++)
                Assert.Equal(Play.Background(r, c), Play.ColorAt(r, c));
        Assert.Equal(ConnectChecker.mainState.idle, GameObject.Find("Manager").GetComponent<ConnectChecker>().now);
        Assert.Equal("4", Play.Text("FenShu"));

        // A horizontal group in row 0 adds another 4, so the score builds up to 8.
        Play.SetBoard((0, 0), (0, 1), (0, 2), (0, 3));
        Play.Key(KeyCode.Space);
        Scenes.Run(3);
        Assert.Equal("8", Play.Text("FenShu"));
    }

    [Fact]
    public void A_group_of_three_stays_and_one_of_four_gives_no_energy()
    {
        Play.Start("Demo01");
        // Cells (0,2) and (5,0) are not adjacent, so these are two separate groups of three and of
        // four.
        Play.SetBoard((0, 0), (0, 1), (0, 2), (5, 0), (6, 0), (7, 0), (8, 0));
        GameObject.Find("HealthSlider").GetComponent<UISlider>().value = 0;
        Play.Key(KeyCode.Space);
        Assert.Equal("4", Play.Text("FenShu"));
        Assert.Equal(CreatStone.COLORTYPE.Black, Play.ColorAt(0, 2));
        Assert.Equal(0, Play.Energy);
    }

    [Fact]
    public void A_group_of_seven_gives_three_points_a_stone_and_energy()
    {
        Play.Start("Demo01");
        // A T shape: row 2 across columns 1 to 3, and column 2 down to row 6, connected through
        // (2,2). That is 7 stones × 3 points = 21.
        Play.SetBoard((2, 1), (2, 2), (2, 3), (3, 2), (4, 2), (5, 2), (6, 2));
        GameObject.Find("HealthSlider").GetComponent<UISlider>().value = 0;
        Play.Key(KeyCode.Space);
        Assert.Equal("21", Play.Text("FenShu"));
        Assert.Equal(1, Play.Energy);
    }

    [Fact]
    public void MoveToUp_and_moveToDown_shift_one_column_in_order()
    {
        Play.Start("Demo01");
        Play.SetBoard();
        var checker = GameObject.Find("Manager").GetComponent<ConnectChecker>();
        // moveToUp returns the colour at (2,1) and moves each lower stone in column 1 up one row.
        // For example, row 2 then holds Background(3,1) = (3 + 2) % 4 = 1. Column 2 is left alone.
        var taken = checker.moveToUp(Play.Stones[2, 1].GetComponent<ItemCollecter>());
        Assert.Equal(Play.Background(2, 1), taken);
        for (int r = 0; r < 16; r++)
            Assert.Equal(Play.Background(r < 2 ? r : r + 1, 1), Play.ColorAt(r, 1));
        Assert.Equal(Play.Background(2, 2), Play.ColorAt(2, 2));

        // moveToDown with the taken colour puts the column back as it was, all 17 rows.
        checker.moveToDown(Play.Stones[2, 1].GetComponent<ItemCollecter>(), taken);
        for (int r = 0; r < 17; r++)
            Assert.Equal(Play.Background(r, 1), Play.ColorAt(r, 1));
    }
}

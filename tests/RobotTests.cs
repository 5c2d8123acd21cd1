/*
 * Exercises the robot in the game scene: walking between the numbered places with buttons and
 * arrow keys, only turning at either end, taking the top stone of the column in front and putting
 * it back, and a stone's coloured border. It also checks the separate Robot and Test scenes. Game
 * time moves forward only through Scenes.Run and Scenes.Step. Positions are compared as their
 * ToString text, so only the printed digits have to match.
 */
using UnityEngine;
using Xunit;

public class RobotTests
{
    /// <summary>
    /// The robot's expected spot is 0.45 units below each Place marker.
    /// </summary>
    static Vector3 PlacePosition(int place) { return GameObject.Find("Place" + place).transform.position - new Vector3(0, 0.45f, 0); }

    /// <summary>
    /// A turn about the y axis alone is the quaternion (0, sin(a/2), 0, cos(a/2)), so comparing y
    /// and w to three places is enough. For example, 180° gives y = 1 and w = 0, and 90° gives
    /// about 0.707 for both.
    /// </summary>
    static void AssertFacing(float angle)
    {
        var facing = Quaternion.Euler(new Vector3(0, angle, 0));
        Assert.Equal(facing.y, Play.Robot.transform.rotation.y, 3);
        Assert.Equal(facing.w, Play.Robot.transform.rotation.w, 3);
    }

    [Fact]
    public void Buttons_and_arrow_keys_move_the_robot_between_places()
    {
        Play.Start("Demo01");
        Play.Click("Left");
        Assert.Equal(2, Play.Robot.nowMovePos);
        // 1.6 seconds is enough for the walk from the start to place 2 to finish.
        Scenes.Run(1.6f);
        Assert.Equal(PlacePosition(2).ToString(), Play.Robot.transform.position.ToString());
        Play.Key(KeyCode.RightArrow);
        Assert.Equal(3, Play.Robot.nowMovePos);
        Play.Key(KeyCode.LeftArrow);
        Scenes.Run(0.1f);
        // After the LeftArrow press and a brief 0.1-second run, Right moves the target from 3 to
        // 2.
        Play.Click("Right");
        Assert.Equal(2, Play.Robot.nowMovePos);
        Scenes.Run(2);
        AssertFacing(180);
        Play.Click("Right");
        Assert.Equal(1, Play.Robot.nowMovePos);
        Scenes.Run(1.6f);
        Assert.Equal(PlacePosition(1).ToString(), Play.Robot.transform.position.ToString());
    }

    [Fact]
    public void At_either_end_the_robot_only_turns()
    {
        Play.Start("Demo01");
        // Two Right clicks and a LeftArrow leave the robot at place 0, the lower end.
        Play.Click("Right");
        Scenes.Run(1);
        Play.Click("Right");
        Play.Key(KeyCode.LeftArrow);
        Assert.Equal(0, Play.Robot.nowMovePos);
        // Four Left clicks, each given one second to finish, walk it from 0 to 4.
        for (int i = 0; i < 4; i++) { Play.Click("Left"); Scenes.Run(1); }
        Assert.Equal(4, Play.Robot.nowMovePos);
        // At place 4 the Left button is still shown and clickable, but the place stays 4 and the
        // robot only turns to face 90°.
        Assert.True(Scenes.Click("Left"));
        Assert.Equal(4, Play.Robot.nowMovePos);
        AssertFacing(90);
        Play.Key(KeyCode.RightArrow);
        Assert.Equal(4, Play.Robot.nowMovePos);
    }

    [Fact]
    public void Catch_takes_the_top_stone_in_front_and_puts_it_back()
    {
        Play.Start("Demo01");
        Play.SetBoard();
        var carried = GameObject.Find("CatchSton").GetComponent<CatchSton>();
        Play.Click("Catch");
        // From its starting place the robot works on column 3. It takes row 0, with colour (0 +
        // 2·3) % 4 = 2, and the column moves up so that row 0 now holds Background(1,3) = 3.
        Assert.Equal(Play.Background(0, 3), carried.ColorType);
        Assert.Equal(Play.Background(1, 3), Play.ColorAt(0, 3));
        Assert.Equal("Down", Play.Text("Catch"));
        Assert.True(carried.GetComponent<Renderer>().enabled);
        Scenes.Run(1);
        var animator = Play.Robot.GetComponent<Animator>();
        Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        // One second after the catch, the left hand is pulled fully (weight 1) to LeftHandTarget.
        Assert.Equal(GameObject.Find("LeftHandTarget").transform.position, animator.GetIKPosition(AvatarIKGoal.LeftHand));

        // Putting the stone back empties the carried stone, restores the whole column, and resets
        // the button label and the hand weight. Energy reads 0.92 after the catch and put.
        Play.Click("Catch");
        Assert.Equal(CreatStone.COLORTYPE.transparent, carried.ColorType);
        for (int r = 0; r < 17; r++)
            Assert.Equal(Play.Background(r, 3), Play.ColorAt(r, 3));
        Assert.Equal("Catch", Play.Text("Catch"));
        Assert.Equal(0.92f, Play.Energy, 3);
        Assert.Equal(0, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));

        // A third click straight after the put takes nothing: the carried stone stays transparent
        // and row 0 keeps its stone.
        Play.Click("Catch");
        Assert.Equal(CreatStone.COLORTYPE.transparent, carried.ColorType);
        Assert.Equal(Play.Background(0, 3), Play.ColorAt(0, 3));
    }

    [Fact]
    public void Up_and_down_keys_catch_and_put()
    {
        Play.Start("Demo01");
        Play.SetBoard();
        var carried = GameObject.Find("CatchSton").GetComponent<CatchSton>();
        // UpArrow catches and DownArrow puts, just as the Catch button does. The catch is checked
        // after 0.6 seconds.
        Play.Key(KeyCode.UpArrow);
        Scenes.Run(0.6f);
        Assert.Equal(Play.Background(0, 3), carried.ColorType);
        Assert.Equal(Play.Background(1, 3), Play.ColorAt(0, 3));
        Play.Key(KeyCode.DownArrow);
        Assert.Equal(CreatStone.COLORTYPE.transparent, carried.ColorType);
        Assert.Equal(Play.Background(0, 3), Play.ColorAt(0, 3));
        Assert.Equal(0.92f, Play.Energy, 3);
    }

    [Fact]
    public void A_stones_border_takes_a_colour_and_shows_or_hides()
    {
        Play.Start("Demo01");
        // biankuang holds the four border pieces, each a child of the stone's StoneTween view.
        // BKChange colours them and BKEnable shows or hides them.
        var view = Play.Stones[3, 2].transform.FindChild("StoneTween").GetComponent<ItemView>();
        view.BKChange(Color.red);
        view.BKEnable(false);
        Assert.Equal(4, view.biankuang.Length);
        foreach (var piece in view.biankuang)
        {
            Assert.Equal(view.transform, piece.transform.parent);
            Assert.Equal(Color.red, piece.GetComponent<Renderer>().material.color);
            Assert.False(piece.GetComponent<Renderer>().enabled);
        }
        var other = Play.Stones[3, 3].transform.FindChild("StoneTween").GetComponent<ItemView>();
        // The border of the neighbouring stone stays visible, so the change applies to one stone
        // only.
        Assert.True(other.biankuang[0].GetComponent<Renderer>().enabled);
        view.BKEnable(true);
        Assert.True(view.biankuang[3].GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void In_the_Robot_scene_D_and_A_walk_to_the_points_and_W_cheers()
    {
        Play.Start("Robot");
        var robot = GameObject.Find("Robot");
        var animator = robot.GetComponent<Animator>();
        Play.Key(KeyCode.D);
        // D sets IdleToWalk. When the walk to point A is done, within 2.5 seconds, the flag is
        // cleared again.
        Assert.True(animator.GetBool("IdleToWalk"));
        Scenes.Run(2.5f);
        Assert.Equal(GameObject.Find("A").transform.position.ToString(), robot.transform.position.ToString());
        Assert.False(animator.GetBool("IdleToWalk"));
        Play.Key(KeyCode.A);
        Scenes.Run(2.5f);
        Assert.Equal(GameObject.Find("B").transform.position.ToString(), robot.transform.position.ToString());
        Play.Key(KeyCode.W);
        Assert.True(animator.GetBool("IdleToYay"));
        Scenes.Step();
        // W sets IdleToYay for a single frame only: the next Step clears it.
        Assert.False(animator.GetBool("IdleToYay"));
    }

    [Fact]
    public void In_the_Test_scene_the_object_follows_its_path_at_its_speed()
    {
        Play.Start("Test");
        var mover = GameObject.Find("Test").transform;
        Scenes.Run(1);
        // After one second the object is partway along its path: y has reached 5 and x is between
        // 4.9 and 5.3. iTween moves along straight segments, so this point lies on one of them.
        // After 1.5 more seconds it rests on P2.
        Assert.Equal(5, mover.position.y, 3);
        Assert.InRange(mover.position.x, 4.9f, 5.3f);
        Scenes.Run(1.5f);
        Assert.Equal(GameObject.Find("P2").transform.position.ToString(), mover.position.ToString());
    }
}

/*
 * Single-scene play tests that load a scene, step it with scripted frames and key presses through
 * Do, and check positions, timers and game state after an exact number of frames. Expected values
 * come from the game's per-frame arithmetic at the 0.02 s step that the formulas here use, so
 * "wait 5" means 0.1 s. Several tests write static fields or private fields by reflection to reach
 * a state without playing up to it. Objects are looked up by name through Find and
 * EnginePlayer.Objects, so the asserted names are the names the game gives the objects it creates.
 */
using System.Linq;
using System.Reflection;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// Counts live objects with exactly this name; used to tell whether a throw created a new ball.
    /// </summary>
    static int Count(string name) => EnginePlayer.Objects.Count(g => g.name == name);

    [Fact]
    public void Space_charges_the_power_bar_and_throws_an_arc_after_the_cool_down()
    {
        Load("Game");
        // The first 30 frames let the throw cool-down pass; Space is then held for 9 frames to
        // charge.
        Do("wait 30", "press Space", "wait 9");
        Assert.Equal(1.18f, Player1LineChange.linetime, 3);
        // The power bar's x scale is the charge time itself.
        Assert.Equal(Player1LineChange.linetime, Find("power_bar").transform.localScale.x);
        Assert.Equal(21.8f, Throw_logic_manager.player_power, 3);
        // Compared to 0 decimal places only, since eulerAngles is normalised and carries float
        // error.
        Assert.Equal(Find("Line").transform.eulerAngles.z + 90f, Throw_logic_manager.player_angle, 0);

        Do("release Space");
        Vector3 from = Find("PlayerLeft").transform.position;
        Do("wait 5");
        Assert.Equal(0f, Find("power_bar").transform.localScale.x);
        // Five fixed steps along the launch direction, less gravity's share.
        Vector3 launch = Quaternion.Euler(new Vector3(0, 0, Throw_logic.Angle)) * Vector3.right * 21.8f;
        Vector3 ball = Find("ball").transform.position;
        // Five steps of 0.02 s make 0.1 s of travel along the launch vector.
        Assert.Equal(from.x + launch.x * 0.1f, ball.x, 3);
        // Gravity 10 is added to the velocity before each move, so over five steps the drop is
        // 10·0.02·0.02·(1+2+3+4+5), the last factor being 15.
        Assert.Equal(from.y + launch.y * 0.1f - 10f * 0.02f * 0.02f * 15f, ball.y, 3);
        Assert.Equal(ball, Find("particles").transform.position);

        // Pressing again straight away is inside the cool-down, so there is still one ball; after
        // another 30 frames a second one is thrown.
        Do("press Space", "release Space");
        Assert.Equal(1, Count("ball"));
        Do("wait 30", "press Space", "release Space");
        Assert.Equal(2, Count("ball"));
    }

    [Fact]
    public void Special_bullet_lasts_one_shot_in_Game_and_stays_in_Game2_and_key_5_picks_the_fat_bullet()
    {
        foreach (string scene in new[] { "Game", "Game2" })
        {
            Load(scene);
            Throw_logic_manager thrower = Find("PlayerLeft").GetComponent<Throw_logic_manager>();
            thrower.setBulletType(BulletType.BigBullet);
            Do("wait 30", "press Space", "release Space");
            Assert.NotNull(Find("bullet_BigBullet"));
            // In Game the special bullet falls back to the plain one after a single shot; in Game2
            // it is kept.
            Assert.Equal(scene == "Game" ? BulletType.ThrowThing : BulletType.BigBullet, thrower.type);
            Do("press Alpha5", "release Alpha5");
            Assert.Equal(BulletType.FatBullet, thrower.type);
        }
    }

    [Fact]
    public void A_bullet_that_reaches_the_other_player_shows_the_hit_and_goes()
    {
        Load("Game");
        Do("wait 30", "press Space", "release Space", "wait 10");
        GameObject ball = Find("ball");
        // Moving the target onto the ball forces the hit on the next frame, whatever the arc would
        // have done.
        Find("PlayerRight").transform.position = ball.transform.position;
        Do("wait 1");
        Assert.True(Find("kick").activeSelf);
        Assert.False(ball.GetComponent<SpriteRenderer>().enabled);
        Assert.Null(Find("particles"));
        // The bullet object outlives the hit until its effect has played, so removal is checked
        // only after 100 frames.
        Do("wait 100");
        Assert.Null(Find("bullet_ThrowThing"));
    }

    [Fact]
    public void Return_throws_for_player_two_and_waves_the_hand()
    {
        Load("Game");
        // Three frames of charge give player two a power of 20.6.
        Do("wait 30", "press Return", "wait 3", "release Return");
        Assert.Equal(Charactor.Right, Find("ball").GetComponent<Throw_logic>().host);
        Assert.Equal(Find("PlayerRight").transform.position, Find("ball").transform.position);
        Assert.Equal(20.6f, Throw_logic_manager2.player_power, 3);
        Assert.True(Find("PlayerRight").GetComponent<Animator>().GetBool("hand"));
    }

    [Fact]
    public void Both_characters_move_and_jump_by_keys_and_by_control_values()
    {
        Load("Game");
        Transform left = Find("PlayerLeft").transform, right = Find("PlayerRight").transform;
        Do("press D", "wait 9", "release D");
        // Nine frames of D take player one to x -4.
        Assert.Equal(-4f, left.position.x, 3);
        Do("press RightArrow", "wait 9", "release RightArrow");
        Assert.Equal(6f, right.position.x, 3);
        // The control values drive player two as the network does; -1 for ten frames brings it
        // from 6 back to 5, and 0 then holds it there.
        Player_State_Logic.control_player2_move = -1;
        Do("wait 10");
        Player_State_Logic.control_player2_move = 0;
        Do("wait 10");
        Assert.Equal(5f, right.position.x, 3);

        Do("press UpArrow");
        Assert.NotNull(Find("jump_effect"));
        Do("release UpArrow", "wait 5");
        Assert.True(right.position.y > 0.5f);
        // A jump flag set for five frames lifts player one the same way a key does.
        Player_State_Logic.control_player1_jump = 1;
        Do("wait 5");
        Player_State_Logic.control_player1_jump = 0;
        Assert.True(left.position.y > 0.5f);
        // After 60 frames the jump effect has been removed and player two is back on the ground at
        // y 0.
        Do("wait 60");
        Assert.Null(Find("jump_effect"));
        Assert.Equal(0f, right.position.y);
    }

    [Fact]
    public void A_stomp_jumps_lower_and_an_empty_spoon_stuns_for_a_second()
    {
        Load("Game");
        CharactorB b = Find("PlayerRight").GetComponent<CharactorB>();
        // Sets the private jump flag through reflection, so the stomp jump starts without a key
        // press.
        typeof(CharactorBehaviourB).GetField("canjump", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(b, true);
        Do("wait 1");
        // A stomp jump starts at 0.7 of the speed 10 and gravity 20 is applied once before moving:
        // (7 − 0.4)·0.02 = 0.132 after one step.
        Assert.Equal((10f * 0.7f - 20f * 0.02f) * 0.02f, b.transform.position.y, 4);
        Do("wait 50");

        // A spoon hit with false changes weight; with true it changes hunger and stuns.
        b.HitBySpoon(false);
        Assert.Equal(1f, b.weight);
        b.HitBySpoon(true);
        Assert.Equal(-1f, b.hungry);
        Do("press RightArrow", "wait 40");
        // Forty frames (0.8 s) into the stun the player has not moved despite RightArrow being
        // held.
        Assert.Equal(5f, b.transform.position.x);
        Do("wait 15", "release RightArrow");
        // After 55 frames in all (1.1 s) the controller is back on and the held key moves the
        // player.
        Assert.True(b.GetComponent<CharacterController>().enabled);
        Assert.True(b.transform.position.x > 5f);
    }

    [Fact]
    public void HeroColtrol_keeps_its_run_and_jumps_only_from_rest()
    {
        Load("help");
        HeroColtrol hero = new GameObject("hero", typeof(Rigidbody), typeof(HeroColtrol)).GetComponent<HeroColtrol>();
        hero.MoveSpeed = 4f;
        hero.JumpHeight = 6f;
        Rigidbody body = hero.GetComponent<Rigidbody>();
        // A single tap of D sets the run speed, and it is still 4 five frames later.
        Do("wait 1", "press D", "release D", "wait 5");
        Assert.Equal(4f, body.velocity.x);
        Do("press Space", "wait 1");
        float up = body.velocity.y;
        // One 0.02 s step of gravity 9.81 has already been applied to the jump speed 6.
        Assert.Equal(6f - 9.81f * 0.02f, up, 3);
        Do("release Space", "press Space");
        // A second press while moving up adds no new jump, so the velocity keeps falling.
        Assert.True(body.velocity.y < up);
    }

    [Fact]
    public void CD_item_cuts_the_cool_down_and_restores_it_after_three_seconds()
    {
        Load("Game");
        GameObject left = Find("PlayerLeft");
        // Spawning the first item prefab on the player counts as picking it up on the next frame.
        Object.Instantiate(Find("ItemsSpawn").GetComponent<ItemsSpawn>().creat_game[0], left.transform.position, Quaternion.identity);
        Do("wait 1");
        Assert.Equal(0.3f, left.GetComponent<Throw_logic_manager>().coldDown, 4);
        Assert.False(Find("item_cd").GetComponent<SpriteRenderer>().enabled);
        // 155 frames is 3.1 s, just past the three seconds the effect lasts, after which the
        // cool-down is back at 0.5.
        Do("wait 155");
        Assert.Equal(0.5f, left.GetComponent<Throw_logic_manager>().coldDown, 4);
        Assert.Null(Find("item_cd"));
    }

    [Fact]
    public void Items_change_the_bullet_show_the_HP_effect_dispose_and_cure()
    {
        Load("Game");
        GameObject[] items = Find("ItemsSpawn").GetComponent<ItemsSpawn>().creat_game;
        GameObject left = Find("PlayerLeft"), right = Find("PlayerRight");
        // The HP item picked up by player two changes its bullet and parents an effect to it.
        Object.Instantiate(items[2], right.transform.position, Quaternion.identity);
        Do("wait 1");
        Assert.Equal(BulletType.HPBullet, right.GetComponent<Throw_logic_manager2>().type);
        Assert.Equal(right.transform, Find("jump_effect").transform.parent);
        // The effect goes after 26 frames, but the item object stays until 25 frames later.
        Do("wait 26");
        Assert.Null(Find("jump_effect"));
        Assert.NotNull(Find("item_hp"));
        Do("wait 25");
        Assert.Null(Find("item_hp"));

        Object.Instantiate(items[1], left.transform.position, Quaternion.identity);
        Do("wait 1");
        Assert.Equal(BulletType.BigBullet, left.GetComponent<Throw_logic_manager>().type);
        Object.Instantiate(items[3], left.transform.position, Quaternion.identity);
        Do("wait 1");
        Assert.Equal(BulletType.TraceBullet, left.GetComponent<Throw_logic_manager>().type);

        // The Items component sits on player two, yet each Cure call acts on the object passed in,
        // as the two fat values show.
        Items cure = right.AddComponent<Items>();
        cure.Cure(left, 4f);
        cure.Cure(right, 1f);
        Assert.Equal(5, GameData.player1FatValue);
        Assert.Equal(4, GameData.player2FatValue);
    }

    [Fact]
    public void Trace_bullet_homes_in_and_stuns_the_target()
    {
        Load("Game");
        Find("PlayerLeft").GetComponent<Throw_logic_manager>().setBulletType(BulletType.TraceBullet);
        Do("wait 30", "press Space", "release Space", "wait 10");
        GameObject ball = Find("ball"), right = Find("PlayerRight");
        // Just inside the homing distance, ahead of the bullet.
        right.transform.position = ball.transform.position + Quaternion.Euler(new Vector3(0, 0, Throw_logic.Angle)) * Vector3.right * 1.9f;
        Do("wait 1");
        // Homing sets the throw flag to 0 and the hit turns the target's controller off.
        Assert.Equal(0, ball.GetComponent<Throw_logic>().throw_flag);
        Assert.False(right.GetComponent<CharacterController>().enabled);
        Do("wait 15");
        // Fifteen frames later the bullet is held 0.5 from the target.
        Assert.Equal(0.5f, Vector3.Distance(ball.transform.position, right.transform.position), 3);
        // One stun of a second, not a new one each frame the bullet stays close.
        Do("wait 40");
        Assert.True(right.GetComponent<CharacterController>().enabled);
    }

    [Fact]
    public void Falling_into_the_die_zone_zeroes_the_fat_and_restarts_the_scene()
    {
        Load("Game3");
        // x -30 lies inside the Game3 die zone.
        Find("PlayerRight").transform.position = new Vector3(-30f, 0f, 0f);
        Do("wait 2");
        Assert.Equal(0, GameData.player2FatValue);
        // The scene reloads under the same name and player two is back at its start, x 5.
        Assert.Equal("Game3", Scene);
        Assert.Equal(5f, Find("PlayerRight").transform.position.x);
        Find("PlayerLeft").transform.position = new Vector3(-30f, 0f, 0f);
        Do("wait 1");
        Assert.Equal(0, GameData.player1FatValue);
    }

    [Fact]
    public void Level_pieces_destroy_follow_and_let_the_player_through_platforms()
    {
        Load("Game");
        // A collider far below the level at y -25 is removed within two frames.
        GameObject rock = new GameObject("rock", typeof(Collider));
        rock.transform.position = new Vector3(0f, -25f, 0f);
        GameObject high = new GameObject("high", typeof(destroyself)), low = new GameObject("low", typeof(destroyself));
        // Both pieces follow player one's transform: the one at y -1.5 is destroyed, the one at y
        // -2.5 stays.
        high.GetComponent<destroyself>().g1 = low.GetComponent<destroyself>().g1 = Find("PlayerLeft").transform;
        high.transform.position = new Vector3(0f, -1.5f, 0f);
        low.transform.position = new Vector3(0f, -2.5f, 0f);
        Do("wait 2");
        Assert.Null(Find("rock"));
        Assert.Null(Find("high"));
        Assert.NotNull(Find("low"));

        Collider player = new GameObject("player", typeof(Collider)).GetComponent<Collider>();
        // Layer 8 marks the platform that the cube's overlap check looks for.
        GameObject platform = new GameObject("platform", typeof(Collider)) { layer = 8 };
        CubeIsTrigger cube = new GameObject("cube", typeof(CubeIsTrigger)).GetComponent<CubeIsTrigger>();
        cube.player = player;
        cube.OverlapSphereCube = cube.transform;
        platform.transform.position = new Vector3(0f, 50f, 0f);
        // With the cube on the negative-z side the platform ignores the player; on the positive
        // side collisions with the player come back.
        cube.transform.position = new Vector3(0f, 50f, -1f);
        Do("wait 1");
        Assert.True(Physics.GetIgnoreCollision(platform.GetComponent<Collider>(), player));
        cube.transform.position = new Vector3(0f, 50f, 1f);
        Do("wait 1");
        Assert.False(Physics.GetIgnoreCollision(platform.GetComponent<Collider>(), player));
    }

    [Fact]
    public void Restart_key_reloads_the_scene_only_after_a_second_and_a_half()
    {
        Load("help");
        new GameObject("restart", typeof(loadscense));
        // A key pressed one frame after the restart object appears does nothing.
        Do("wait 1", "press Space", "release Space");
        Assert.NotNull(Find("restart"));
        // After 76 frames, 1.52 s, Return reloads the scene: the added object is gone because the
        // scene was loaded again, still under the name "help".
        Do("wait 75", "press Return", "release Return");
        Assert.Null(Find("restart"));
        Assert.Equal("help", Scene);
    }

    [Fact]
    public void Hover_plays_the_sound_the_message_box_clears_and_the_room_id_shows()
    {
        Load("login");
        Do("click newlogin", "hover room_button");
        AudioSource source = Find("room_button").GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.Equal("hover", source.clip.name);
        // A spatialBlend of 0 plays the hover sound in 2D, so it is not affected by distance.
        Assert.Equal(0f, source.spatialBlend);
        GameObject mute = new GameObject("mute", typeof(Button), typeof(HoverUIButtonPlaySound));
        mute.GetComponent<Button>().interactable = false;
        // A button that is not interactable gets no AudioSource, so no sound is played.
        Do("hover mute");
        Assert.Null(mute.GetComponent<AudioSource>());

        // The room id text reads this static field when the object starts.
        mysql_conn.selfRoomId = "7";
        new GameObject("room_id", typeof(Text), typeof(UI_RoomId_text));
        new GameObject("message_box", typeof(Text), typeof(UI_Message_claerself));
        UI_Message_claerself.MessageBox("你好");
        Do("wait 2");
        Assert.Equal("房间号：7", TextOf("room_id"));
        Assert.Equal("你好", TextOf("message_box"));
        // The message box clears itself about three seconds after a message is shown.
        Do("wait 150");
        Assert.Equal("", TextOf("message_box"));
    }
}

/*
 * Runs the game end to end under xUnit and checks what the player would see. Each test first loads
 * a scene with Load, which hands the mobile flag and joystick type to Scenes.Register, then calls
 * Engine.Load and Scenes.FirstFrame. It then drives play through Program.Do command strings such
 * as click, press, hold, touch, drag, release and wait, and asserts on components found with
 * FindObjectOfType. Scene 0 has the menu with Play and Exit buttons, and scene 1 has the arena
 * with player, spawner, chests, door, shops and pause menu. Scenes and objects live in shared
 * static state, so parallel test runs are switched off.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scenes and drives them with its commands; the engine is static.
public class GameTests
{
    /// <summary>
    /// Returns null when no such object is loaded, which the mobile-only checks rely on.
    /// </summary>
    static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    /// <summary>
    /// Looked up again on every use, so after a reload it points at the new scene's player.
    /// </summary>
    static Transform Player { get { return Find<PlayerLocation>().transform; } }
    static Status Status { get { return Find<Status>(); } }

    /// <summary>
    /// Register runs before Engine.Load so the scene is built for the chosen mode. The defaults
    /// give non-mobile mode with a Fixed stick.
    /// </summary>
    static void Load(int scene, bool mobile = false, JoystickType stick = JoystickType.Fixed)
    {
        Scenes.Register(mobile, stick);
        Engine.Load(scene);
        Scenes.FirstFrame();
    }

    /// <summary>
    /// Clones the spawner's first enemy prefab directly at the given point, unrotated, so a test
    /// need not wait for the spawner's timing.
    /// </summary>
    static AI Enemy(float x, float y)
    {
        return Object.Instantiate(Find<Spawner>().Enemy[0], new Vector3(x, y, 0), Quaternion.identity).GetComponent<AI>();
    }

    static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Do(c);
    }

    [Fact]
    public void MenuPlayLoadsTheArenaAndExitQuits()
    {
        Load(0);
        Do("click Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Find<PlayerLocation>());
        // Reloads the menu because the Play click left scene 1 active.
        Load(0);
        Do("click Exit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void KeysMoveThePlayer()
    {
        Load(1);
        SpriteRenderer sprite = Player.GetComponent<SpriteRenderer>();
        Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
        Do("hold D 2");
        // Read after a first hold, so the check covers only the next one-frame hold, which must
        // add 0.4 units.
        float x = Player.position.x;
        Do("hold D 1");
        Assert.Equal(x + 0.4f, Player.position.x, 4);
        Assert.StartsWith("player run", sprite.sprite.name);
        // Holding D leaves the sprite unflipped; holding A then flips it.
        Assert.False(sprite.flipX);
        Do("hold A 2");
        Assert.True(sprite.flipX);
        Do("hold W D 2");
        // Compares the two-decimal text form, so float error below 0.005 cannot fail the test.
        Assert.Equal("(14.00, 14.00)", body.velocity.ToString());
        // A slow frame runs two physics steps before the next Update.
        MethodInfo step = typeof(Movment).GetMethod("FixedUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
        step.Invoke(Find<Movment>(), null);
        step.Invoke(Find<Movment>(), null);
        // The velocity is unchanged after two extra physics steps, so running FixedUpdate more
        // than once per frame does not build speed.
        Assert.Equal("(14.00, 14.00)", body.velocity.ToString());
        // D stays held through the attack, yet the velocity drops to zero, so swinging stops
        // movement even while a key is down.
        Input.Hold(KeyCode.D);
        Do("press Mouse0", "wait 1");
        Assert.Equal(0, body.velocity.magnitude);
    }

    [Fact]
    public void CameraClosesPartOfTheGapEachStep()
    {
        Load(1);
        Transform view = Find<DalredorCamera>().transform;
        Player.position = new Vector3(10, 0, 0);
        float x = view.position.x;
        Do("wait 1");
        // Each frame closes 5 × 0.02 = 0.1 of the gap. For example, a camera at x 0 with the
        // player at 10 ends the frame at x 1.
        Assert.Equal(x + (10 - x) * 5 * 0.02f, view.position.x, 4);
    }

    [Fact]
    public void StickMovesThePlayerOnlyInMobileMode()
    {
        Load(1);
        // Outside mobile mode the stick and the Use and Attack buttons are absent.
        Assert.Null(Find<Joystick>());
        Assert.Null(Find<Use>());
        Assert.Null(Find<Attack>());
        Load(1, true);
        Do("touch 180 150", "wait 3");
        // A touch alone, with no drag, leaves the player at x 0.
        Assert.Equal(0, Player.position.x);
        Do("drag 250 150", "wait 3");
        float x = Player.position.x;
        Assert.True(x > 1);
        Do("release", "wait 3");
        // After release the player moves on by exactly 0.4 over the next three frames.
        Assert.Equal(x + 0.4f, Player.position.x, 4);
    }

    [Fact]
    public void SwingHitsTheEnemyInFrontThreeTimesToKill()
    {
        Load(1);
        AI enemy = Enemy(1, 0);
        Do("press Mouse0", "wait 9");
        // Health is still 3 nine frames after the click, and the hit lands on the tenth frame; it
        // also stops the enemy's path movement.
        Assert.Equal(3, enemy.health);
        Do("wait 1");
        Assert.Equal(2, enemy.health);
        Assert.False(enemy.path.canMove);
        // Each further swing is spaced by 30-frame waits. The third hit kills the enemy, counts
        // one kill and gives one XP.
        Do("wait 30", "press Mouse0", "wait 30", "press Mouse0", "wait 10");
        Assert.False(enemy);
        Assert.Equal(1, Find<Spawner>().Killed);
        Assert.Equal(1, Status.Xp);
        Load(1, true);
        enemy = Enemy(1, 0);
        // In mobile mode the Attack button lands the same hit within ten frames.
        Do("click Attack", "wait 10");
        Assert.Equal(2, enemy.health);
    }

    [Fact]
    public void SwingLandsOnTheFacedEnemyInEitherOrder()
    {
        foreach (bool frontFirst in new[] { true, false })
        {
            Load(1);
            // Whichever enemy stands at x 1, the side the player faces at the start, takes the
            // hit, whether it was created first or second.
            AI first = Enemy(frontFirst ? 1 : -1, 0), second = Enemy(frontFirst ? -1 : 1, 0);
            Do("press Mouse0", "wait 10");
            Assert.Equal(frontFirst ? 2 : 3, first.health);
            Assert.Equal(frontFirst ? 3 : 2, second.health);
        }
    }

    [Fact]
    public void EnemiesChaseUnlessStunnedAttackingOrBlocked()
    {
        Load(1);
        AI walker = Enemy(0, 6), stunned = Enemy(0, -6), busy = Enemy(6, 0), blocked = Enemy(-6, 0);
        // This extra enemy at x -5 sits between the blocked one and the player at the origin.
        Enemy(-5, 0);
        stunned.DoDamage();
        busy.attacking = true;
        Do("wait 10");
        // The walker ends ten frames 0.4 units closer to the player. The stunned and attacking
        // enemies do not move, and the blocked one moves less than 0.05.
        Assert.Equal(5.6f, walker.transform.position.y, 3);
        Assert.Equal(-6, stunned.transform.position.y);
        Assert.Equal(6, busy.transform.position.x);
        Assert.InRange(blocked.transform.position.x, -6, -5.95f);
        AI kicked = Enemy(10.3f, 10);
        Enemy(10, 10);
        // With zero speed this enemy cannot walk, so any change of position after two frames must
        // come from the overlapping enemy at (10, 10) pushing it aside.
        kicked.path.speed = 0;
        Do("wait 2");
        Assert.NotEqual(new Vector2(10.3f, 10), (Vector2)kicked.transform.position);
    }

    [Fact]
    public void EnemyHitsAPlayerStillInRange()
    {
        Load(1);
        Player.position = new Vector3(3, 3, 0);
        Enemy(4, 3);
        Do("wait 20");
        // An enemy one unit away deals no damage for 20 frames, then takes 15 health on the 21st
        // and leaves a blood sprite at the player's spot.
        Assert.Equal(100, Status.Health);
        Do("wait 1");
        Assert.Equal(85, Status.Health);
        Vector3 blood = Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.sprite.name == "blood").transform.position;
        Assert.Equal(new Vector2(3, 3), (Vector2)blood);
        Load(1);
        Enemy(1, 0);
        Do("wait 5");
        // The player steps out of reach after the attack has begun. Health stays at 100, so the
        // hit is checked against range when it lands, not when it starts.
        Player.position = new Vector3(-3, 0, 0);
        Do("wait 20");
        Assert.Equal(100, Status.Health);
    }

    [Fact]
    public void SpawnerSpawnsCapsAndAdvancesRounds()
    {
        Load(1);
        Spawner spawner = Find<Spawner>();
        // Changes the prefab itself, so every clone the spawner makes stays where it appears.
        spawner.Enemy[0].GetComponent<Pathfinding.AIPath>().speed = 0;
        // No enemy exists for the first 174 frames, and one appears on frame 175 at one of the
        // spawn points.
        Do("wait 174");
        Assert.Empty(Object.FindObjectsOfType<AI>());
        Do("wait 1");
        Vector2 at = Assert.Single(Object.FindObjectsOfType<AI>()).transform.position;
        Assert.Contains(spawner.pos, p => Vector2.Distance(p.transform.position, at) < 1e-4);
        Do("wait 700");
        // After 700 more frames only three enemies exist, the round 1 cap; MaxZombies rises to 4
        // in round 2.
        Assert.Equal(3, Object.FindObjectsOfType<AI>().Length);
        // With Killed at 11, the next 176 frames finish round 1. The counter restarts at 0 of 13
        // and the round finish sound plays.
        spawner.Killed = 11;
        Do("wait 176");
        Assert.Equal("Round: 2", spawner.ROUND.text);
        Assert.Equal("Next round in: 0/13", spawner.NEXT.text);
        Assert.Equal(4, spawner.MaxZombies);
        Assert.Contains(Engine.Played, c => c.name == "round finish");
    }

    [Fact]
    public void StatusShowsValuesAndDeathOffersRetryAndMenu()
    {
        Load(1);
        Status.Xp = 4;
        Status.Keys = 2;
        Status.Health = 50;
        Do("wait 1");
        // The texts and slider show the new values after one frame.
        Assert.Equal("XP: 4", Status.Xtext.text);
        Assert.Equal("x2", Status.Ktext.text);
        Assert.Equal(50, Status.HealthSlider.value);
        Status.Health = 0;
        Do("wait 1");
        // Zero health removes the player on the next frame and shows the death screen. Retry
        // restores 100 health and hides the screen, and MainMenu returns to scene 0.
        Assert.Null(Find<PlayerLocation>());
        Assert.True(Status.Deadscreen.activeSelf);
        Do("click Retry");
        Assert.Equal(100, Status.Health);
        Assert.False(Status.Deadscreen.activeSelf);
        Status.Health = 0;
        Do("wait 1", "click MainMenu");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ChestsOpenOnceFromWithinOne()
    {
        Load(1);
        Chest[] chests = Object.FindObjectsOfType<Chest>();
        Chest xp = chests.Single(c => c.awardType == Chest.AwardType.XP), key = chests.Single(c => c.awardType == Chest.AwardType.Key);
        Player.position = key.transform.position + new Vector3(1.2f, 0, 0);
        Do("press E", "wait 20");
        // At 1.2 units the key chest neither opens nor shows its outline; at 0.8 units the outline
        // appears after one frame.
        Assert.Equal(0, Status.Keys);
        Assert.False(key.Outline.gameObject.activeSelf);
        Player.position = key.transform.position + new Vector3(0.8f, 0, 0);
        Do("wait 1");
        Assert.True(key.Outline.gameObject.activeSelf);
        Do("press E", "wait 20");
        Assert.Equal(1, Status.Keys);
        Assert.False(key.Outline.gameObject.activeSelf);
        Player.position = xp.transform.position;
        Do("press E", "wait 8");
        // XP is paid out over time: none after 8 frames, 1 on frame 9 and 2 on frame 18.
        Assert.Equal(0, Status.Xp);
        Do("wait 1");
        Assert.Equal(1, Status.Xp);
        Do("wait 9");
        Assert.Equal(2, Status.Xp);
        Do("wait 300", "press E", "wait 20");
        // After the payout ends, a second E adds nothing, so the total stays at the chest's
        // Amount.
        Assert.Equal(xp.Amount, Status.Xp);
    }

    [Fact]
    public void DoorOpensWithAKey()
    {
        Load(1);
        Door door = Find<Door>();
        Animator leaf = door.GetComponentInChildren<Animator>();
        Player.position = door.transform.position + new Vector3(0.5f, 0, 0);
        Do("press E");
        // With no key, E does nothing: the outline stays hidden and the door's animator stays at
        // speed 0.
        Assert.False(door.Outline.gameObject.activeSelf);
        Assert.Equal(0, leaf.speed);
        Status.Keys = 1;
        Do("wait 1");
        Assert.True(door.Outline.gameObject.activeSelf);
        // With one key the outline shows after a frame. E spends the key, starts the animator and
        // plays the door sound.
        Do("press E");
        Assert.Equal(0, Status.Keys);
        Assert.Equal(1, leaf.speed);
        Assert.Contains(Engine.Played, c => c.name == "door open");
    }

    [Fact]
    public void ShopsSellForXp()
    {
        Load(1);
        Player.position = Find<KeyShop>().transform.position;
        Status.Xp = 15;
        Do("press E");
        // A key costs 12 XP: 15 leaves 3, and 11 buys nothing.
        Assert.Equal(3, Status.Xp);
        Assert.Equal(1, Status.Keys);
        Status.Xp = 11;
        Do("press E");
        Assert.Equal(11, Status.Xp);
        Assert.Equal(1, Status.Keys);
        Player.position = Find<hpshop>().transform.position;
        Status.Xp = 5;
        Status.Health = 50;
        Do("press E");
        // 5 XP buys 8 health, from 50 to 58.
        Assert.Equal(0, Status.Xp);
        Assert.Equal(58, Status.Health);
        Status.Xp = 5;
        Status.Health = 95;
        Do("press E", "wait 1");
        // Bought at 95 health, the total is held at 100.
        Assert.Equal(100, Status.Health);
    }

    [Fact]
    public void UseButtonOpensOnlyWhatIsInRange()
    {
        Load(1, true);
        Player.position = Object.FindObjectsOfType<Chest>().Single(c => c.awardType == Chest.AwardType.Key).transform.position;
        Status.Xp = 12;
        Do("click Use", "wait 10");
        Assert.Equal(1, Status.Keys);
        // XP stays at 12, enough for a key at the key shop, so the Use button opened only the
        // chest in range.
        Assert.Equal(12, Status.Xp);
    }

    [Fact]
    public void PauseStopsTime()
    {
        Load(1);
        PauseMenu pause = Find<PauseMenu>();
        Do("press Escape", "hold D 5");
        // While paused, five frames of held D leave the player at x 0. A second Escape hides the
        // menu, and movement resumes.
        Assert.Equal(0, Player.position.x);
        Assert.True(pause.UI.activeSelf);
        Do("press Escape", "hold D 5");
        Assert.True(Player.position.x > 0);
        Assert.False(pause.UI.activeSelf);
        Do("click Pause", "wait 1");
        // The Pause button sets timeScale to 0, and Resume sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Do("click Resume", "wait 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void JoysticksPlaceTheirBackground()
    {
        // Each case gives a scene, a stick type and the background's expected y after the same
        // touch at 350 and drag to 650. Scene 1 has no Fixed case.
        var cases = new[] { (1, JoystickType.Floating, 200f), (1, JoystickType.Dynamic, 400f),
            (Scenes.JoystickScene, JoystickType.Fixed, 0f), (Scenes.JoystickScene, JoystickType.Floating, 200f), (Scenes.JoystickScene, JoystickType.Dynamic, 400f) };
        foreach (var (scene, type, y) in cases)
        {
            Load(scene, true, type);
            RectTransform background = (RectTransform)Find<Joystick>().handle.parent;
            // Only a Fixed background is shown before a touch and after release; the other types
            // appear only while touched.
            Assert.Equal(type == JoystickType.Fixed, background.gameObject.activeSelf);
            Do("touch 150 350", "drag 150 650");
            Assert.True(background.gameObject.activeSelf);
            Assert.Equal(y, background.anchoredPosition.y, 3);
            Do("release");
            Assert.Equal(type == JoystickType.Fixed, background.gameObject.activeSelf);
        }
        // The drag changed only the screen y, so after the last case the ball has moved along z
        // but not along x.
        Vector3 ball = Find<JoystickPlayerExample>().transform.position;
        Assert.True(ball.z > 0);
        Assert.Equal(0, ball.x);
    }

    [Fact]
    public void AnimatorStepsLoopsAndLinks()
    {
        Load(1);
        DalredorAnimator animator = Find<Movment>().oa;
        // Each image is held for five frames: attack frame 0 lasts through four waits and frame 1
        // appears on the fifth.
        animator.Play(2);
        Assert.Equal("player attack A 0", animator.sprite.sprite.name);
        Do("wait 4");
        Assert.Equal("player attack A 0", animator.sprite.sprite.name);
        Do("wait 1");
        Assert.Equal("player attack A 1", animator.sprite.sprite.name);
        Do("wait 15");
        // When the attack clip ends it goes to idle. The run clip loops back to frame 0 after 30
        // frames.
        Assert.Equal("player idle 0", animator.sprite.sprite.name);
        animator.Play(1);
        Do("wait 30");
        Assert.Equal("player run 0", animator.sprite.sprite.name);
    }
}

/*
 * Tests open a scene with Scenes.Open and then play the player's and the physics' part themselves:
 * Engine.Frame and Engine.Run advance time, Input.Press and Release hold keys, and SendMessage
 * delivers contacts. They then assert on component fields, Animator parameters and the active
 * scene. Each Open ends in a frame that clears every object and routine before the new scene is
 * built, so no test sees another's objects. Time.frames and the held keys are static and are never
 * reset, so Time.time keeps growing from test to test and each test releases every key it presses.
 * Fight is the shared setup for the combat tests, and the properties below look objects up by
 * name, so they always give the current scene's objects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The engine stand-in is one static world: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs the game's scripts as the example's scenes join them, on the stand-in's frames.
public class GameTests
{
    static string Active => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Looked up again on each read, so after a round or scene reload it gives the new RoundManager
    /// rather than a destroyed one.
    /// </summary>
    static RoundManager Rounds => GameObject.Find("RoundManager").GetComponent<RoundManager>();
    /// <summary>
    /// The menu scripts show a highlight or a character by enabling its SpriteRenderer. An object
    /// that is not in the scene makes Find return null, and this throws.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>().enabled;
    /// <summary>
    /// A new contact on each read, naming the arena's Ground object, to pass with OnCollisionStay2D
    /// or OnCollisionExit2D.
    /// </summary>
    static Collision2D Ground => new Collision2D { gameObject = GameObject.Find("Ground") };

    // The arena with its fighters spawned (the shark placed at sharkX), the countdown over and
    // PlayerCombo started.
    static (GameObject pirate, GameObject shark) Fight(float sharkX = 4)
    {
        // The seed comes first so that every random draw the arena makes is the same on each run.
        Random.InitState(1);
        // Opens the arena straight away, skipping the menus. Open's own frame activates the scene,
        // and Scenes builds its objects then.
        Scenes.Open("Pirate");
        // The arena's first frame runs its behaviours' Start. By the end of it both fighters exist
        // as clones, as the next lines rely on.
        Engine.Frame();
        var shark = GameObject.Find("Shark(Clone)");
        // Moved during the countdown, so the fight begins at this distance. With the default of 4
        // the fighters are 8 apart, and with -5 only 1 apart.
        shark.transform.position = new Vector3(sharkX, 0, 0);
        // 3.08 / 0.02 rounds to 154 frames. ARoundCountsDownThenBeginsTheFight places the start of
        // the fight between 2.9 s and 3.1 s, and the last frames let PlayerCombo's Start run after
        // it is enabled.
        Engine.Run(3.08f);
        return (GameObject.Find("Pirate(Clone)"), shark);
    }

    /// <summary>
    /// Index 3 of Scenes.BuildList is Ocean (0 MainMenu, 1 CharacterSelection, 2 Pirate). Each load
    /// takes effect only at the end of the following frame, hence the Frame before each assert.
    /// </summary>
    [Fact]
    public void SceneButtonsLoadByNameAndByBuildIndex()
    {
        Scenes.Open("MainMenu");
        var scenes = GameObject.Find("Menu").GetComponent<SceneManagement>();
        scenes.LoadSceneByIndex(3);
        Engine.Frame();
        Assert.Equal("Ocean", Active);
        scenes.LoadSceneByName("Bubble");
        Engine.Frame();
        Assert.Equal("Bubble", Active);
    }

    /// <summary>
    /// Pointer ends with a frame of its own, so the BackButton's load has already happened at the
    /// last assert without an extra Frame.
    /// </summary>
    [Fact]
    public void MenuObjectsHighlightAndSelect()
    {
        Scenes.Open("CharacterSelection");
        Scenes.Pointer("CharacterTwo_Selected", "OnMouseOver");
        Assert.True(Shown("CharacterTwo_Selected"));
        Scenes.Pointer("CharacterTwo_Selected", "OnMouseExit");
        Assert.False(Shown("CharacterTwo_Selected"));
        Scenes.Pointer("CharacterTwo_Selected", "OnMouseDown");
        Assert.True(Shown("CharacterTwo"));
        Assert.False(Shown("CharacterOne"));
        Scenes.Pointer("CharacterOne_Selected", "OnMouseDown");
        Assert.True(Shown("CharacterOne"));
        Scenes.Pointer("BackButton", "OnMouseDown");
        Assert.Equal("MainMenu", Active);
    }

    /// <summary>
    /// The test expects the click to be judged by the object's name: the same StartButton renamed
    /// to Start must neither load a scene nor show a character.
    /// </summary>
    [Fact]
    public void AClickOnAnObjectOfAnotherNameDoesNothing()
    {
        Scenes.Open("CharacterSelection");
        GameObject.Find("StartButton").name = "Start";
        Scenes.Pointer("Start", "OnMouseDown");
        Assert.Equal("CharacterSelection", Active);
        Assert.False(Shown("CharacterOne") || Shown("CharacterTwo"));
    }

    /// <summary>
    /// 756 tries seeds 0 to 9999 and keeps the first whose first Random.Range(0, 100) equals roll.
    /// Reseeding just before the click means that draw, if it comes first, is exactly roll. The two
    /// cases expect 49 to give Pirate and 48 to give Ocean.
    /// </summary>
    [Theory]
    [InlineData(49, "Pirate")]
    [InlineData(48, "Ocean")]
    public void StartButtonDrawsTheArena(int roll, string arena)
    {
        var seed = Enumerable.Range(0, 10000).First(s => { Random.InitState(s); return Random.Range(0, 100) == roll; });
        Scenes.Open("CharacterSelection");
        Random.InitState(seed);
        Scenes.Pointer("StartButton", "OnMouseDown");
        Assert.Equal(arena, Active);
    }

    /// <summary>
    /// The expected positions are Spawn1 at -4 and Spawn2 at 4 as Scenes builds them. The shark on
    /// the right is expected to face left, turned by a localScale.x of -1.
    /// </summary>
    [Fact]
    public void SpawnManagerSpawnsTheFightersFacingEachOther()
    {
        Scenes.Open("Pirate");
        Engine.Frame();
        var pirate = GameObject.Find("Pirate(Clone)");
        var shark = GameObject.Find("Shark(Clone)");
        Assert.Equal(-4, pirate.transform.position.x);
        Assert.Equal(4, shark.transform.position.x);
        Assert.Same(pirate.transform, shark.GetComponent<SimpleAI>().player);
        Assert.False(shark.GetComponent<SimpleAI>().isFacingRight);
        Assert.Equal(-1, shark.transform.localScale.x);
    }

    [Fact]
    public void ARoundCountsDownThenBeginsTheFight()
    {
        Scenes.Open("Pirate");
        Engine.Frame();
        var rounds = Rounds;
        var icon = rounds.roundIcon.GetComponent<Image>();
        Assert.Equal((1, "Round1", true), (rounds.index, icon.sprite.name, rounds.roundIcon.activeSelf));
        var pirate = GameObject.Find("Pirate(Clone)");
        var shark = GameObject.Find("Shark(Clone)");
        // The key is held through the countdown: 2.9 s (145 frames) must leave the pirate still,
        // and 10 more frames must see it walking at 5 with the fight begun.
        Input.Press(KeyCode.RightArrow);
        Engine.Run(2.9f);
        Assert.Equal(0, pirate.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(shark.GetComponent<Animator>().GetBool("Moving") || shark.GetComponent<SimpleAI>().roundStart);
        Assert.False(pirate.GetComponent<PlayerCombo>().enabled);
        Engine.Run(0.2f);
        Input.Release(KeyCode.RightArrow);
        Assert.Equal(5, pirate.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(pirate.GetComponent<PlayerCombo>().enabled && shark.GetComponent<SimpleAI>().roundStart);
        Assert.False(rounds.roundIcon.activeSelf);

        // Both bars are zeroed so the check that each is back at 1 proves the reset. The Frame
        // lets Destroy remove the old pirate, so exactly one PlayerManagement remains and it
        // belongs to a new clone.
        foreach (var round in new[] { 2, 3 })
        {
            rounds.playerHealth.rectTransform.localScale = rounds.enemyHealth.rectTransform.localScale = Vector3.zero;
            rounds.SetupRound();
            Engine.Frame();
            Assert.Equal((round, "Round" + round), (rounds.index, icon.sprite.name));
            Assert.Equal((1f, 1f), (rounds.playerHealth.rectTransform.localScale.x, rounds.enemyHealth.rectTransform.localScale.x));
            Assert.Single(Object.FindObjectsOfType<PlayerManagement>());
            Assert.NotSame(pirate, GameObject.Find("Pirate(Clone)"));
        }
    }

    /// <summary>
    /// Two frames of LeftArrow set -5. After the velocity is zeroed, 5 frames (0.1 s) must pass
    /// without it being set again, and by 6 frames more (0.22 s in all) it must be -5 again.
    /// </summary>
    [Fact]
    public void PlayerWalksAtMostEveryFifthOfASecondAndNotWhileBlocking()
    {
        var (pirate, _) = Fight();
        var body = pirate.GetComponent<Rigidbody2D>();
        var animator = pirate.GetComponent<Animator>();
        Input.Press(KeyCode.LeftArrow);
        Engine.Run(0.04f);
        Assert.Equal(-5, body.velocity.x);
        Assert.True(animator.GetBool("Walking"));
        body.velocity = Vector2.zero;
        Engine.Run(0.1f);
        Assert.Equal(0, body.velocity.x);
        Engine.Run(0.12f);
        Assert.Equal(-5, body.velocity.x);
        Input.Release(KeyCode.LeftArrow);
        Engine.Run(0.04f);
        Assert.False(animator.GetBool("Walking"));

        // Bodies keep the velocity last set, so a -5 that survives 25 frames of RightArrow shows
        // that blocking kept the walk from being applied.
        Input.Press(KeyCode.F);
        Input.Press(KeyCode.RightArrow);
        Engine.Run(0.5f);
        Input.Release(KeyCode.RightArrow);
        Input.Release(KeyCode.F);
        Assert.Equal(-5, body.velocity.x);
        Assert.False(animator.GetBool("Walking"));
    }

    [Fact]
    public void PlayerOnlyJumpsAndAttacksFromTheGround()
    {
        var (pirate, shark) = Fight();
        var body = pirate.GetComponent<Rigidbody2D>();
        var animator = pirate.GetComponent<Animator>();
        var other = new Collision2D { gameObject = shark };
        // A contact ending with the shark must leave the pirate grounded. Only the Ground object,
        // on layer 6 which the movement's mask selects (1 << 6 = 64), counts.
        pirate.SendMessage("OnCollisionExit2D", other);
        Assert.True(pirate.GetComponent<PlayerMovement>().isGrounded);
        pirate.SendMessage("OnCollisionExit2D", Ground);
        // 275 frames clear the special's cooldown, so the E below would fire if the pirate were
        // grounded.
        Engine.Run(5.5f);
        foreach (var key in new[] { KeyCode.Space, KeyCode.Q, KeyCode.E })
            Scenes.Tap(key);
        Input.Press(KeyCode.F);
        Engine.Frame();
        Input.Release(KeyCode.F);
        Assert.Equal(0, body.velocity.y);
        Assert.False(animator.GetBool("Punch") || animator.GetBool("Block"));
        Assert.Null(GameObject.Find("Bullet(Clone)"));

        // Staying on the shark must not ground the pirate; staying on Ground must, and then a jump
        // sets velocity.y to 10.
        pirate.SendMessage("OnCollisionStay2D", other);
        Scenes.Tap(KeyCode.Space);
        Assert.Equal(0, body.velocity.y);
        pirate.SendMessage("OnCollisionStay2D", Ground);
        Scenes.Tap(KeyCode.Space);
        Assert.Equal(10, body.velocity.y);
    }

    [Fact]
    public void PlayerTurnsToTheEnemyAndIgnoresInputWhileKnockedBack()
    {
        var (pirate, _) = Fight();
        var movement = pirate.GetComponent<PlayerMovement>();
        var body = pirate.GetComponent<Rigidbody2D>();
        // The pirate at x 6 is now right of the shark at 4, and one frame is expected to turn it
        // left.
        pirate.transform.position = new Vector3(6, 0, 0);
        Engine.Frame();
        Assert.False(movement.isFacingRight);
        Assert.Equal(-1, pirate.transform.localScale.x);

        // The 25 frames of held LeftArrow must not change the knockback velocity. It must be over
        // and zero 1.1 s after the hit, and MeleeHitsOnlyTheOpponentsLayer puts its end between
        // 0.9 s and 1.1 s.
        movement.KnockBack(7.5f);
        Assert.Equal(7.5f, body.velocity.x, 3);
        Input.Press(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Input.Release(KeyCode.LeftArrow);
        Assert.Equal(7.5f, body.velocity.x, 3);
        Engine.Run(0.6f);
        Assert.False(movement.knockback);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void QPunchesInComboStepsIgnoresSpamAndFBlocksWhileHeld()
    {
        var (pirate, _) = Fight();
        var animator = pirate.GetComponent<Animator>();
        // The trigger is reset by hand because no animation clears it. A tap 24 frames (0.48 s)
        // after an accepted one must be ignored, and one 30 frames (0.6 s) after it must land. The
        // combat index goes 0, 1, 2 and then back to 0.
        foreach (var step in new[] { 0, 1, 2, 0 })
        {
            Scenes.Tap(KeyCode.Q);
            Assert.True(animator.GetBool("Punch"));
            Assert.Equal(step, pirate.GetComponent<PlayerCombat>().index);
            animator.ResetTrigger("Punch");
            Engine.Run(0.46f);
            Scenes.Tap(KeyCode.Q);
            Assert.False(animator.GetBool("Punch"));
            Engine.Run(0.1f);
        }
        Input.Press(KeyCode.F);
        Engine.Run(0.1f);
        Assert.True(animator.GetBool("Block") && pirate.GetComponent<PlayerCombo>().isBlocking);
        Input.Release(KeyCode.F);
        Engine.Frame();
        Assert.False(animator.GetBool("Block"));
    }

    /// <summary>
    /// The pirate at -4 faces the shark at 4, so the shot flies at +10 and is owned by 1.
    /// </summary>
    [Fact]
    public void TheSpecialFliesTheWayThePlayerFacesAfterItsCooldown()
    {
        var (pirate, _) = Fight();
        Engine.Run(5.5f);
        Scenes.Tap(KeyCode.E);
        var bullet = GameObject.Find("Bullet(Clone)");
        Assert.Equal(1, bullet.GetComponent<Projectile>().owner);
        Assert.Equal(10, bullet.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.True(pirate.GetComponent<Animator>().GetBool("Special"));
        // Destroy takes effect at the end of the next frame, so the first bullet is gone before
        // the next search for Bullet(Clone).
        Object.Destroy(bullet);

        // Now at x 6, right of the shark, the pirate faces left. A tap 271 frames (5.42 s) after
        // the first shot must do nothing and one at 277 frames (5.54 s) must fire at -10, which
        // puts the cooldown in between.
        pirate.transform.position = new Vector3(6, 0, 0);
        Engine.Run(5.4f);
        Scenes.Tap(KeyCode.E);
        Assert.Null(GameObject.Find("Bullet(Clone)"));
        Engine.Run(0.1f);
        Scenes.Tap(KeyCode.E);
        Assert.Equal(-10, GameObject.Find("Bullet(Clone)").GetComponent<Rigidbody2D>().velocity.x, 3);
    }

    [Fact]
    public void MeleeHitsOnlyTheOpponentsLayer()
    {
        // A contact with Ground must do no harm. A mutual contact must take 10 from each, pushing
        // the shark right at 7.5 and the pirate left at 7.5, away from each other, with the
        // knockback still on at 0.9 s and over by 1.1 s.
        var (pirate, shark) = Fight();
        var ground = GameObject.Find("Ground").GetComponent<Collider2D>();
        pirate.SendMessage("OnTriggerEnter2D", ground);
        shark.SendMessage("OnTriggerEnter2D", ground);
        Assert.Equal(100, pirate.GetComponent<PlayerManagement>().health);
        Assert.Equal(100, shark.GetComponent<EnemyManagement>().health);

        pirate.SendMessage("OnTriggerEnter2D", shark.GetComponent<Collider2D>());
        shark.SendMessage("OnTriggerEnter2D", pirate.GetComponent<Collider2D>());
        Assert.Equal(90, shark.GetComponent<EnemyManagement>().health);
        Assert.Equal(90, pirate.GetComponent<PlayerManagement>().health);
        Assert.Equal(7.5f, shark.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(-7.5f, pirate.GetComponent<Rigidbody2D>().velocity.x, 3);
        Engine.Run(0.9f);
        Assert.True(shark.GetComponent<SimpleAI>().knockback && pirate.GetComponent<PlayerMovement>().knockback);
        Engine.Run(0.2f);
        Assert.False(shark.GetComponent<SimpleAI>().knockback || pirate.GetComponent<PlayerMovement>().knockback);
    }

    /// <summary>
    /// Owner 1 is the player's shot and hits the shark; owner 0 is the shark's and hits the pirate.
    /// The expected health is what remains of 100, and the Frame lets the projectile's own Destroy
    /// take effect.
    /// </summary>
    [Theory]
    [InlineData(1, false, 50)]
    [InlineData(1, true, 40)]
    [InlineData(0, false, 70)]
    [InlineData(0, true, 60)]
    public void AProjectileHurtsItsOwnersOpponentAndIsGone(int owner, bool blocking, float health)
    {
        var (pirate, shark) = Fight();
        var projectile = Object.Instantiate(pirate.GetComponent<PlayerCombo>().bullet, Vector3.zero, Quaternion.identity);
        projectile.GetComponent<Projectile>().owner = owner;
        shark.GetComponent<SimpleAI>().isBlocking = blocking;
        pirate.GetComponent<PlayerCombo>().isBlocking = blocking;
        var target = owner == 1 ? shark : pirate;
        projectile.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
        Assert.Equal(health, owner == 1 ? shark.GetComponent<EnemyManagement>().health : pirate.GetComponent<PlayerManagement>().health);
        Assert.True(owner == 1 ? shark.GetComponent<SimpleAI>().knockback : pirate.GetComponent<PlayerMovement>().knockback);
        Engine.Frame();
        Assert.Null(GameObject.Find("Bullet(Clone)"));
    }

    /// <summary>
    /// Each projectile touches the fighter that is not its target, or with owner 2 it has no
    /// target. It must still exist after a frame and leave both fighters at 100.
    /// </summary>
    [Fact]
    public void AProjectileFliesOnPastAnythingElse()
    {
        var (pirate, shark) = Fight();
        foreach (var (owner, other) in new[] { (1, pirate), (0, shark), (2, shark) })
        {
            var projectile = Object.Instantiate(pirate.GetComponent<PlayerCombo>().bullet, Vector3.zero, Quaternion.identity);
            projectile.GetComponent<Projectile>().owner = owner;
            projectile.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
            Engine.Frame();
            Assert.Contains(projectile, Object.FindObjectsOfType<Projectile>().Select(p => p.gameObject));
        }
        Assert.Equal(100, pirate.GetComponent<PlayerManagement>().health);
        Assert.Equal(100, shark.GetComponent<EnemyManagement>().health);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFighterAtZeroLosesTheRoundAndTheNextOneFollows(bool playerLoses)
    {
        var (pirate, shark) = Fight();
        var rounds = Rounds;
        // 110 on 100 health is expected to stop at 0 and not go below, with the loser's bar scaled
        // to 0.
        if (playerLoses) pirate.GetComponent<PlayerManagement>().TakeDamage(110);
        else shark.GetComponent<EnemyManagement>().TakeDamage(110);
        var (loser, winner) = playerLoses ? (pirate, shark) : (shark, pirate);
        Assert.Equal(0, playerLoses ? pirate.GetComponent<PlayerManagement>().health : shark.GetComponent<EnemyManagement>().health);
        Assert.Equal(0, GameObject.Find(playerLoses ? "PlayerHealthBar" : "EnemyHealthBar").transform.localScale.x);
        Assert.True(loser.GetComponent<Animator>().GetBool("Hit") && loser.GetComponent<Animator>().GetBool("Death"));
        Assert.True(winner.GetComponent<Animator>().GetBool("Victory"));
        Assert.Equal(playerLoses ? "EnemyVictory" : "PlayerVictory", rounds.round1.sprite.name);
        Assert.Equal(playerLoses ? (0, 1) : (1, 0), (rounds.playerWin, rounds.enemyWin));
        Assert.False(pirate.GetComponent<PlayerMovement>().enabled || pirate.GetComponent<PlayerCombo>().enabled);
        Assert.False(shark.GetComponent<SimpleAI>().enabled);
        // Between 245 and 255 frames (4.9 s and 5.1 s) after the knockout the next round is
        // expected to start, with a new pirate clone.
        Engine.Run(4.9f);
        Assert.Equal(1, rounds.index);
        Engine.Run(0.2f);
        Assert.Equal(2, rounds.index);
        Assert.NotSame(pirate, GameObject.Find("Pirate(Clone)"));
    }

    // Each letter a round: P the player wins it, E the enemy.
    [Theory]
    [InlineData("PEP", "Beard")]
    [InlineData("EPE", "Bubble")]
    [InlineData("PP", "Beard")]
    [InlineData("EE", "Bubble")]
    public void TheMatchEndsAtTwoWins(string winners, string endScene)
    {
        // Each round is ended by TakeDamage(100). 8.2 s (410 frames) covers the 5 s pause and the
        // next 3 s countdown. Fight opens Pirate, and later rounds reuse it, so the scene changes
        // only when a side reaches two wins.
        Fight();
        foreach (var winner in winners)
        {
            Assert.Equal("Pirate", Active);
            if (winner == 'P') GameObject.Find("Shark(Clone)").GetComponent<EnemyManagement>().TakeDamage(100);
            else GameObject.Find("Pirate(Clone)").GetComponent<PlayerManagement>().TakeDamage(100);
            Engine.Run(8.2f);
        }
        Assert.Equal(endScene, Active);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void ABlockedProjectileOnTenHealthCountsOneWin(int owner)
    {
        // With 10 health a blocked projectile must still end the round for exactly one side.
        // Within 255 frames the next round must start with only one shark left.
        var (pirate, shark) = Fight();
        var rounds = Rounds;
        shark.GetComponent<EnemyManagement>().health = 10;
        pirate.GetComponent<PlayerManagement>().health = 10;
        shark.GetComponent<SimpleAI>().isBlocking = true;
        pirate.GetComponent<PlayerCombo>().isBlocking = true;
        var projectile = Object.Instantiate(pirate.GetComponent<PlayerCombo>().bullet, Vector3.zero, Quaternion.identity);
        projectile.GetComponent<Projectile>().owner = owner;
        projectile.SendMessage("OnTriggerEnter2D", (owner == 1 ? shark : pirate).GetComponent<Collider2D>());
        Assert.Equal(1, rounds.playerWin + rounds.enemyWin);
        Engine.Run(5.1f);
        Assert.Equal(2, rounds.index);
        Assert.Single(Object.FindObjectsOfType<SimpleAI>());
    }

    [Fact]
    public void EnemyInReachFacesThePlayerAndBlocksOrPunches()
    {
        // The shark at -5 starts 1 unit left of the pirate at -4, within reach, and must turn
        // right to face it.
        var (_, shark) = Fight(-5);
        var animator = shark.GetComponent<Animator>();
        var blocked = false;
        var punches = new System.Collections.Generic.List<float>();
        // 300 frames is 6 s. Resetting Punch each frame makes every set seen here a new punch, and
        // the gaps between them must exceed 1.19 s.
        for (var frame = 0; frame < 300; frame++)
        {
            Engine.Frame();
            blocked |= animator.GetBool("Block");
            if (animator.GetBool("Punch")) punches.Add(Time.time);
            animator.ResetTrigger("Punch");
        }
        Assert.True(shark.GetComponent<SimpleAI>().isFacingRight);
        Assert.True(blocked && punches.Count > 1);
        Assert.All(punches.Zip(punches.Skip(1)), pair => Assert.True(pair.Second - pair.First > 1.19f));
        Assert.Null(GameObject.Find("Bubble(Clone)"));
    }

    [Fact]
    public void EnemyFiresABubbleFromAfarEveryFiveSeconds()
    {
        Fight();
        // Until steps with Scenes.Step, so the bubble's launch is found as the frame it appears.
        Scenes.Until(() => GameObject.Find("Bubble(Clone)") != null);
        var bubble = GameObject.Find("Bubble(Clone)");
        Assert.Equal(0, bubble.GetComponent<Projectile>().owner);
        Assert.Equal(-10, bubble.GetComponent<Rigidbody2D>().velocity.x, 3);
        // Engine.Run does not move projectiles, so the first bubble stays. Exactly one projectile
        // after 220 frames means no second bubble came within 4.4 s.
        Engine.Run(4.4f);
        Assert.Single(Object.FindObjectsOfType<Projectile>());
    }

    [Fact]
    public void EnemyOnlyBacksOffWhileThePlayerIsInTheAir()
    {
        var (pirate, shark) = Fight();
        var body = shark.GetComponent<Rigidbody2D>();
        // The pirate leaves the ground and the shark's velocity is cleared first. Over 200 frames
        // (4 s) the shark's velocity.x must never go below 0, toward the pirate on its left, and
        // must reach 2, away from it.
        pirate.SendMessage("OnCollisionExit2D", Ground);
        body.velocity = Vector2.zero;
        float slowest = 0, fastest = 0;
        for (var frame = 0; frame < 200; frame++)
        {
            Engine.Frame();
            slowest = System.Math.Min(slowest, body.velocity.x);
            fastest = System.Math.Max(fastest, body.velocity.x);
        }
        Assert.Equal(0, slowest);
        Assert.Equal(2, fastest);
        Assert.True(shark.GetComponent<Animator>().GetBool("Moving"));
    }
}

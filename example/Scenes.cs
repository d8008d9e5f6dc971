// The engine's part: what the scenes hold, built in code when each becomes active (art is a blank
// Sprite), and what the engine delivers to the scripts: button clicks, pointer events and the
// contacts that its physics and animation events would report. The one place that says what the
// scenes hold; the tests use it too.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    // The build settings.
    public static readonly string[] BuildList = { "MainMenu", "CharacterSelection", "Pirate", "Ocean", "Beard", "Bubble" };
    public const int GroundLayer = 6;

    public static bool InArena => SceneManager.GetActiveScene().name is "Pirate" or "Ocean";

    // Loads a scene as at start-up: it becomes active at the end of one frame.
    public static void Open(string sceneName)
    {
        Engine.scenesInBuild = BuildList;
        SceneManager.sceneLoaded = Build;
        SceneManager.LoadScene(sceneName);
        Engine.Frame();
    }

    static void Build(Scene scene)
    {
        Console.WriteLine($"Scene: {scene.name}");
        if (scene.name == "CharacterSelection") Selection();
        else if (InArena) Arena();
        else new GameObject("Menu", typeof(SceneManagement));
    }

    static void Selection()
    {
        foreach (var name in new[] { "StartButton", "BackButton", "CharacterOne_Selected", "CharacterTwo_Selected" })
            Hidden(name, typeof(Collider2D), typeof(CharacterSelection));
        Hidden("CharacterOne");
        Hidden("CharacterTwo");
    }

    static void Hidden(string name, params Type[] components) =>
        new GameObject(name, components.Prepend(typeof(SpriteRenderer)).ToArray()).GetComponent<SpriteRenderer>().enabled = false;

    static void Arena()
    {
        new GameObject("Ground", typeof(Collider2D)).layer = GroundLayer;
        var bullet = Engine.Prefab("Bullet", typeof(Rigidbody2D), typeof(Collider2D), typeof(Projectile));
        var bubble = Engine.Prefab("Bubble", typeof(Rigidbody2D), typeof(Collider2D), typeof(Projectile));

        var pirate = Engine.Prefab("Pirate", typeof(Rigidbody2D), typeof(Animator), typeof(Collider2D),
            typeof(PlayerMovement), typeof(PlayerManagement), typeof(PlayerCombo), typeof(PlayerCombat));
        pirate.layer = 8;
        pirate.GetComponent<PlayerMovement>().groundLayer.value = 1 << GroundLayer;
        pirate.GetComponent<PlayerManagement>().enemyVictory = Art("EnemyVictory");
        var combo = pirate.GetComponent<PlayerCombo>();
        combo.enabled = false;
        combo.animator = pirate.GetComponent<Animator>();
        combo.combat = pirate.GetComponent<PlayerCombat>();
        combo.bullet = bullet;

        var shark = Engine.Prefab("Shark", typeof(Rigidbody2D), typeof(Animator), typeof(Collider2D),
            typeof(SimpleAI), typeof(EnemyManagement), typeof(EnemyCombo));
        shark.layer = 7;
        shark.GetComponent<SimpleAI>().animator = shark.GetComponent<Animator>();
        shark.GetComponent<SimpleAI>().bubble = bubble;
        shark.GetComponent<EnemyManagement>().playerVictory = Art("PlayerVictory");

        var spawner = new GameObject("SpawnManager", typeof(SpawnManager)).GetComponent<SpawnManager>();
        spawner.playerPrefab = pirate;
        spawner.enemyPrefab = shark;
        spawner.spawn1 = new GameObject("Spawn1").transform;
        spawner.spawn1.position = new Vector3(-4, 0, 0);
        spawner.spawn2 = new GameObject("Spawn2").transform;
        spawner.spawn2.position = new Vector3(4, 0, 0);

        var rounds = new GameObject("RoundManager", typeof(RoundManager)).GetComponent<RoundManager>();
        rounds.spawnManager = spawner;
        rounds.playerHealth = UI("PlayerHealthBar");
        rounds.enemyHealth = UI("EnemyHealthBar");
        rounds.roundIcon = UI("RoundIcon").gameObject;
        rounds.round1Icon = new Sprite { name = "Round1" };
        rounds.round2Icon = new Sprite { name = "Round2" };
        rounds.round3Icon = new Sprite { name = "Round3" };
        rounds.round1 = UI("Round1");
        rounds.round2 = UI("Round2");
        rounds.round3 = UI("Round3");
    }

    static Image UI(string name) => new GameObject(name, typeof(RectTransform), typeof(Image)).GetComponent<Image>();

    static Image Art(string name)
    {
        var image = Engine.Prefab(name, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        image.sprite = new Sprite { name = name };
        return image;
    }

    // The scene's one button, as its OnClick calls SceneManagement.
    public static void PressButton()
    {
        var scenes = GameObject.Find("Menu").GetComponent<SceneManagement>();
        if (SceneManager.GetActiveScene().name == "MainMenu") scenes.LoadSceneByIndex(1);
        else scenes.LoadSceneByName("MainMenu");
        Engine.Frame();
    }

    // A pointer event on a menu object; prints each highlight that it shows or hides.
    public static void Pointer(string objectName, string message)
    {
        var renderers = Object.FindObjectsOfType<SpriteRenderer>();
        var before = renderers.Select(r => r.enabled).ToArray();
        GameObject.Find(objectName).SendMessage(message);
        for (var i = 0; i < renderers.Length; i++)
            if (renderers[i].enabled != before[i])
                Console.WriteLine($"{renderers[i].name}: highlight {(renderers[i].enabled ? "shown" : "hidden")}");
        Engine.Frame();
    }

    // One frame, then the contacts of the fighters of the round: a punch lands where its animation
    // event would, while the Punch trigger is set and the fighters are within reach; a projectile
    // flies on its velocity and hits the fighter that it flies at.
    public static void Step()
    {
        Engine.Frame();
        var pirate = GameObject.Find("Pirate(Clone)");
        var shark = GameObject.Find("Shark(Clone)");
        if (pirate == null || shark == null) return;
        Punch(pirate, shark);
        Punch(shark, pirate);
        foreach (var projectile in Object.FindObjectsOfType<Projectile>())
        {
            var target = projectile.owner == 1 ? shark : pirate;
            projectile.transform.position += (Vector3)(projectile.GetComponent<Rigidbody2D>().velocity * Time.deltaTime);
            if (Math.Abs(projectile.transform.position.x - target.transform.position.x) < 0.5f) Hit(projectile.gameObject, target);
        }
    }

    static void Punch(GameObject attacker, GameObject target)
    {
        var animator = attacker.GetComponent<Animator>();
        if (!animator.GetBool("Punch")) return;
        animator.ResetTrigger("Punch");
        if (Vector2.Distance(attacker.transform.position, target.transform.position) <= 1.5f) Hit(attacker, target);
    }

    // Delivers a contact as the engine would; prints the health that it leaves and the round that
    // it ends.
    public static void Hit(GameObject source, GameObject target)
    {
        var player = target.GetComponent<PlayerManagement>();
        float Health() => player != null ? player.health : target.GetComponent<EnemyManagement>().health;
        var before = Health();
        source.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
        var bar = GameObject.Find(player != null ? "PlayerHealthBar" : "EnemyHealthBar").transform.localScale.x;
        Console.WriteLine($"{source.name} hits {target.name}: health {Health()}, bar {bar}");
        if (before == 0 || Health() > 0) return;
        var rounds = GameObject.Find("RoundManager").GetComponent<RoundManager>();
        var icon = new[] { rounds.round1, rounds.round2, rounds.round3 }[rounds.index - 1].sprite.name;
        Console.WriteLine($"Round {rounds.index} won by the {(player != null ? "enemy" : "player")}: "
            + $"player {rounds.playerWin}, enemy {rounds.enemyWin}; icon {icon}");
    }

    // A key pressed for one frame.
    public static void Tap(KeyCode key)
    {
        Input.Press(key);
        Engine.Frame();
        Input.Release(key);
    }

    // Steps until the condition holds; a minute of frames at most.
    public static void Until(Func<bool> condition)
    {
        for (var frames = 0; !condition(); frames++)
        {
            if (frames == 3000) throw new TimeoutException("the game did not get there in a minute");
            Step();
        }
    }

    public static void Play(float seconds)
    {
        var end = Time.time + seconds - 1e-4f;
        Until(() => Time.time >= end);
    }
}

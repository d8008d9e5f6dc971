// The start: one repeatable run of the game on the engine stand-in, from the main menu through a
// best-of-three match to its end scene and back. It presses what a player would and prints what a
// player would see; Debug.Log goes to standard error.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        UnityEngine.Random.InitState(1);
        Scenes.Open("MainMenu");
        Scenes.PressButton();
        Scenes.Pointer("BackButton", "OnMouseDown");
        Scenes.PressButton();
        Scenes.Pointer("CharacterOne_Selected", "OnMouseOver");
        Scenes.Pointer("CharacterOne_Selected", "OnMouseExit");
        Scenes.Pointer("CharacterOne_Selected", "OnMouseDown");
        Engine.Run(3); // a moment to choose
        Scenes.Pointer("StartButton", "OnMouseDown");
        var rounds = GameObject.Find("RoundManager").GetComponent<RoundManager>();
        for (var round = 1; ; round++)
        {
            Scenes.Until(() => !Scenes.InArena || rounds.index == round);
            if (!Scenes.InArena) break;
            Round(rounds, round != 2);
        }
        Scenes.PressButton();
    }

    static void Round(RoundManager rounds, bool playerWins)
    {
        Console.WriteLine($"Round {rounds.index}: icon {rounds.roundIcon.GetComponent<Image>().sprite.name}");
        Scenes.Until(() => !rounds.roundIcon.activeSelf);
        Console.WriteLine("Fight!");
        Scenes.Step(); // PlayerCombo starts in the frame after it is enabled
        var pirate = GameObject.Find("Pirate(Clone)");
        var shark = GameObject.Find("Shark(Clone)");
        var health = pirate.GetComponent<PlayerManagement>();
        if (playerWins)
        {
            // The special from afar, a walk in, then punches until the shark is down.
            Scenes.Tap(KeyCode.E);
            Scenes.Play(1);
            Input.Press(KeyCode.RightArrow);
            Scenes.Play(0.5f);
            Input.Release(KeyCode.RightArrow);
            pirate.transform.position = shark.transform.position - new Vector3(1, 0, 0);
            while (shark.GetComponent<EnemyManagement>().health > 0 && health.health > 0)
            {
                Scenes.Tap(KeyCode.Q);
                Scenes.Play(0.5f);
            }
        }
        else
        {
            // Blocks a bubble, jumps, then stands in the shark's reach until it is down.
            Input.Press(KeyCode.F);
            Scenes.Until(() => health.health < 100);
            Input.Release(KeyCode.F);
            var ground = new Collision2D { gameObject = GameObject.Find("Ground") };
            Scenes.Tap(KeyCode.Space);
            pirate.SendMessage("OnCollisionExit2D", ground);
            Scenes.Play(0.6f);
            pirate.SendMessage("OnCollisionStay2D", ground);
            shark.transform.position = pirate.transform.position + new Vector3(1, 0, 0);
            Scenes.Until(() => health.health == 0);
        }
    }
}

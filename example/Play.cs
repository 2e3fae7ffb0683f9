// the start: it does the host's part that the Unity editor and player would. it builds the three scenes in
// code, as their scene files would hold them, runs the stand-in's frames in real time, shows the scenes' texts
// in the terminal and turns typed lines into the clicks and typing of Unity's UI
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
    /// <summary>
    /// What was last printed, so the terminal shows each scene, card and count once rather than
    /// every frame.
    /// </summary>
    private static GameManager shownScene;
    private static QuestionUI shownCard;
    private static string shownRight;

    public static void Main()
    {
        Load();
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool ended = false;
        // input is read on its own thread, so the clock runs while the player types
        Thread reader = new Thread(() =>
        {
            string typed;
            while ((typed = Console.ReadLine()) != null)
            {
                lines.Enqueue(typed);
            }
            ended = true;
        });
        reader.IsBackground = true;
        reader.Start();
        Stopwatch clock = Stopwatch.StartNew();
        // Ends on quit, or once input has closed and every queued line has been handled.
        while (!Engine.quit && !(ended && lines.IsEmpty))
        {
            // one line a frame, so each click lands on what is shown
            if (lines.TryDequeue(out string line))
            {
                Log(() => Enter(line));
            }
            float deltaTime = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            Log(() => Engine.Frame(deltaTime));
            Show();
            // This caps the loop at about fifty frames a second, and deltaTime still measures the
            // real gap between frames.
            Thread.Sleep(20);
        }
    }

    // registers the scenes by build index and loads the menu
    public static void Load()
    {
        Engine.scenes = new List<Func<GameObject[]>> { MenuScene, RoundScene, ResultsScene };
        Engine.Load(0);
    }

    // one typed line: a click or an entry
    public static void Enter(string line)
    {
        // Every scene holds a GameManager from Transitions, so next, back and quit work in any
        // scene.
        GameManager manager = Object.FindFirstObjectByType<GameManager>();
        int scene = SceneManager.GetActiveScene().buildIndex;
        if (line == "next")
        {
            manager.TransitionToNext();
        }
        else if (line == "back")
        {
            manager.TransitionToLast();
        }
        else if (line == "quit")
        {
            manager.TransitionToQuit();
        }
        else if (scene == 0)
        {
            // padded, so that a missing entry is an empty field
            string[] entries = (line + "   ").Split(' ');
            // A double space also gives an empty entry: "30  1 2" leaves the bonus empty, and the
            // tests expect a FormatException then.
            manager.startingTimeField.text = entries[0];
            manager.incrementField.text = entries[1];
            manager.decrementField.text = entries[2];
            // Any digit in the fourth entry picks that topic, so 13 or 31 picks topics 1 and 3,
            // and entries after the fourth are ignored.
            manager.topic1Toggle.isOn = entries[3].Contains('1');
            manager.topic2Toggle.isOn = entries[3].Contains('2');
            manager.topic3Toggle.isOn = entries[3].Contains('3');
            manager.topic4Toggle.isOn = entries[3].Contains('4');
            // the play button
            manager.UpdateValues();
            // If UpdateValues throws, this line is not reached and the menu stays loaded.
            manager.TransitionToNext();
        }
        else if (scene == 1 && line.Length == 1 && "1234".Contains(line))
        {
            Object.FindFirstObjectByType<QuestionUI>().ReportQuestionResult(int.Parse(line));
        }
    }

    private static void Log(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // as unity's console would log it; play goes on
            Console.WriteLine("{0}: {1}", e.GetType().Name, e.Message);
        }
    }

    private static void Show()
    {
        GameManager scene = Object.FindFirstObjectByType<GameManager>();
        // A load makes a new GameManager, so this is true once per scene; clearing shownRight
        // makes the new scene's count print even if its text is unchanged.
        if (scene != shownScene)
        {
            shownScene = scene;
            shownRight = null;
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                Console.WriteLine("Menu: type the starting time, the bonus, the penalty and the topics 1 to 4, e.g. 60 1 1 13; next, back or quit");
            }
            Results results = Object.FindFirstObjectByType<Results>();
            if (results != null)
            {
                // Prints every TextMeshProUGUI field of Results with Displayer dropped from the
                // name, so totalScoreDisplayer shows as totalScore.
                foreach (FieldInfo field in typeof(Results).GetFields())
                {
                    if (field.FieldType == typeof(TextMeshProUGUI))
                    {
                        Console.WriteLine("{0}: {1}", field.Name.Replace("Displayer", ""), ((TextMeshProUGUI)field.GetValue(results)).text);
                    }
                }
            }
        }
        QuestionUI card = Object.FindFirstObjectByType<QuestionUI>();
        // Each answered card is replaced by a new instance, so comparing instances prints each
        // question once.
        if (card != null && card != shownCard)
        {
            shownCard = card;
            Console.WriteLine("{0} {1}\n 1. {2}\n 2. {3}\n 3. {4}\n 4. {5}", card.numberText.text, card.questionText.text, card.answer1Text.text, card.answer2Text.text, card.answer3Text.text, card.answer4Text.text);
        }
        QuestionManager round = Object.FindFirstObjectByType<QuestionManager>();
        // Printed only when the right count changes, along with the time at that moment.
        if (round != null && round.rightText.text != shownRight)
        {
            shownRight = round.rightText.text;
            Console.WriteLine("time {0}, right {1}", round.timeText.text, shownRight);
        }
    }

    // each scene holds a GameManager on an object whose animator's next clip calls ToNext
    private static GameObject Transitions(out GameManager manager)
    {
        GameObject transitions = new GameObject();
        // SetTrigger("next") on this animator calls ToNext on each of this object's components at
        // the end of the frame.
        transitions.AddComponent<Animator>().clipEvents["next"] = "ToNext";
        manager = transitions.AddComponent<GameManager>();
        return transitions;
    }

    // the inspector's wiring: a new UI element for each of the component's UI fields
    private static void Wire(object component)
    {
        foreach (FieldInfo field in component.GetType().GetFields())
        {
            if (field.FieldType == typeof(TextMeshProUGUI) || field.FieldType == typeof(TMP_InputField) || field.FieldType == typeof(Toggle))
            {
                // GetFields finds only public fields, so a field that is not public stays null.
                field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
        }
    }

    private static GameObject[] MenuScene()
    {
        GameObject transitions = Transitions(out GameManager manager);
        Wire(manager);
        return new[] { transitions };
    }

    private static GameObject[] RoundScene()
    {
        // the question card prefab: an asset, not in the scene
        GameObject card = new GameObject();
        Wire(card.AddComponent<QuestionUI>());
        card.AddComponent<Canvas>();
        // When the card's out clip ends, it calls DestroyQuestion on the card's components.
        card.AddComponent<Animator>().clipEvents["out"] = "DestroyQuestion";
        GameObject round = new GameObject();
        QuestionManager questionManager = round.AddComponent<QuestionManager>();
        Wire(questionManager);
        questionManager.questions = new List<Question>();
        questionManager.newQuestions = new List<Question>();
        questionManager.questionObject = card;
        // The card is not returned, so it stays out of Engine.objects: it never starts or updates
        // and FindFirstObjectByType never finds it, only its instantiated copies.
        return new[] { Transitions(out _), round };
    }

    private static GameObject[] ResultsScene()
    {
        GameObject results = new GameObject();
        Results score = results.AddComponent<Results>();
        Wire(score);
        // These are the inspector values the results are scored against; with the settings 10, 2
        // and 1, the tests expect x6, x0.5 and x1.
        score.baseStartingTime = 60f;
        score.baseIncrement = 1f;
        score.baseDecrement = 1f;
        return new[] { Transitions(out _), results };
    }
}

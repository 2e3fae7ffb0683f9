// each part of the game through the start's scenes and line handling, with the stand-in's frames at a fixed deltaTime
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// the engine's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayTests
{
    // a typed line, then a frame; gives the build index of the scene then loaded
    private static int Step(string line)
    {
        Play.Enter(line);
        // A zero deltaTime keeps the round clock still, and the frame's end applies any scene load
        // that the line asked for.
        Engine.Frame(0f);
        return SceneManager.GetActiveScene().buildIndex;
    }

    private static QuestionManager Round(string settings)
    {
        Play.Load();
        Step(settings);
        return Object.FindFirstObjectByType<QuestionManager>();
    }

    private static void Answer(bool right)
    {
        int correct = Object.FindFirstObjectByType<QuestionUI>().question.correctAnswer;
        // A wrong answer is the next number after the right one, wrapping 4 to 1, so 2 gives 3 and
        // 4 gives 1, never the right one.
        Step((right ? correct : correct % 4 + 1).ToString());
    }

    [Fact]
    public void MenuLineSetsTheSettings()
    {
        // The topic entry "24" switches on toggles 2 and 4 only, so the topic flags read false,
        // true, false, true.
        Round("30 2 1 24");
        Assert.Equal(new[] { 30f, 2f, 1f }, new[] { GameManager.startingTime, GameManager.increment, GameManager.decrement });
        Assert.Equal(new[] { false, true, false, true }, GameManager.topics);

        Play.Load();
        // The doubled space leaves the bonus entry empty, so Enter throws before the play button's
        // transition and the menu stays loaded.
        Assert.Throws<FormatException>(() => Play.Enter("30  1 2"));
        Engine.Frame(0f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ScenesFollowTheButtons()
    {
        Play.Load();
        // Next cycles menu to round to results and back to menu, while back from the results
        // returns to a fresh round with a question card.
        Assert.Equal(1, Step("60 1 1 1"));
        Assert.Equal(2, Step("next"));
        Assert.Equal(0, Step("next"));
        Assert.Equal(1, Step("next"));
        Assert.Equal(2, Step("next"));
        Assert.Equal(1, Step("back"));
        Assert.NotNull(Object.FindFirstObjectByType<QuestionUI>());
        Step("quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void PoolHoldsTheChosenTopics()
    {
        QuestionManager round = Round("60 1 1 2");
        List<string> asked = new List<string>();
        for (int i = 0; i < 3; i++)
        {
            asked.Add(Object.FindFirstObjectByType<QuestionUI>().questionText.text);
            Answer(true);
        }
        Assert.Equal(new[] { "Cat says:", "Cow says:", "Dog says:" }, asked.OrderBy(question => question));
        Question cow = round.questions.Single(question => question.question == "Cow says:");
        Assert.Equal(new[] { "Moo", "Haha", "Meow", "Ker-leaf" }, new[] { cow.answer1, cow.answer2, cow.answer3, cow.answer4 });
        Assert.Equal(1, cow.correctAnswer);

        // Without a fourth entry no topic toggle is on, and the pool then holds 56 questions.
        Assert.Equal(56, Round("60 1 1").questions.Count);
    }

    [Fact]
    public void AnswersMoveTheClockAndCounts()
    {
        QuestionManager round = Round("60 2 1 1");
        QuestionUI answered = Object.FindFirstObjectByType<QuestionUI>();
        Answer(true);
        // A right answer adds the bonus of 2 to 60, giving 62, and the wrong one takes the penalty
        // of 1, giving 61 with one right of two asked.
        Assert.Equal(62f, round.time);
        QuestionUI next = Object.FindFirstObjectByType<QuestionUI>();
        Assert.NotSame(answered, next);
        Assert.Equal("Question 2:", next.numberText.text);
        Answer(false);
        Assert.Equal(61f, round.time);
        Assert.Equal("1 / 2", round.rightText.text);

        // With the clock at zero an answer changes nothing, so time stays 0 and the counts stay at
        // 1 right of 2.
        round.time = 0f;
        Play.Enter("1");
        Assert.Equal(new[] { 0f, 1f, 2f }, new[] { round.time, QuestionManager.questionsCorrect, QuestionManager.totalQuestions });
    }

    [Fact]
    public void TimerRunsDownToTheResults()
    {
        QuestionManager round = Round("10 1 1 1");
        // 10 minus 2.5 shows 7.5; the next 8 seconds would go below zero, yet the text shows 0.00
        // and the results scene loads at the end of that same frame.
        Engine.Frame(2.5f);
        Assert.Equal("7.5", round.timeText.text);
        Engine.Frame(8f);
        Assert.Equal("0.00", round.timeText.text);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ResultsScoreTheRound()
    {
        Round("10 2 1 1");
        Answer(true);
        Answer(true);
        Answer(false);
        Answer(true);
        // Three right and one wrong leave 10 + 2 + 2 - 1 + 2 = 15 seconds, so a 20-second frame
        // ends the round.
        Engine.Frame(20f);
        Results results = Object.FindFirstObjectByType<Results>();
        Assert.Equal(new[] { "0.3", "75%", "x6", "x0.5", "x1", "68 points" }, new[] { results.questionsPerSecondDisplayer.text, results.correctMultiplierDisplayer.text, results.startingTimeMultiplierDisplayer.text, results.incrementMultiplierDisplayer.text, results.decrementMultiplierDisplayer.text, results.totalScoreDisplayer.text });
    }
}

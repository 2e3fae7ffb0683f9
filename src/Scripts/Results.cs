/*
 * Turns the static totals and settings from earlier scenes into a score: each factor is computed
 * and rounded once in Start, then the raw values and multipliers are written to the text fields.
 */
using UnityEngine;
using TMPro;

public class Results : MonoBehaviour
{
    // Field Displayers
    public TextMeshProUGUI questionsPerSecondDisplayer, correctDisplayer, totalDisplayer, startingTimeDisplayer, incrementDisplayer, decrementDisplayer;
    // Score Multiplier Displayers
    public TextMeshProUGUI questionsPerSecondMultiplierDisplayer, correctMultiplierDisplayer, startingTimeMultiplierDisplayer, incrementMultiplierDisplayer, decrementMultiplierDisplayer, totalScoreDisplayer;

    /// <summary>
    /// Reference settings: startingTime and increment score above 1 when set below these, and
    /// decrement scores above 1 when set above its base.
    /// </summary>
    public float baseQuestionsPerSecond, baseStartingTime, baseIncrement, baseDecrement;

    public float questionsPerSecondClamp = 10f, startingTimeClamp = 10f, incrementClamp = 10f, decrementClamp = 10f;

    // hidden score things that are shown through the multiplier displayers
    private float questionsPerSecond, correctMultiplier, startingTimeMultiplier, incrementMultiplier, decrementMultiplier, totalScore;

    private void Start()
    {
        // create a score for the user to show their skill
        // the multiplier is based off the starting conditions set on the menu screen
        // values are rounded so they display cleanly
        questionsPerSecond = Mathf.Round(QuestionManager.questionsCorrect / GameManager.startingTime * 10f) / 10f;
        // The cast makes this float division: 7 correct of 10 gives 0.7. With no answers it is
        // 0/0, which gives NaN.
        correctMultiplier = Mathf.Round((float)QuestionManager.questionsCorrect / QuestionManager.totalQuestions * 100f) / 100f;
        // Inverse ratio, so a shorter start scores higher: base 60 with a 30 second start gives
        // 2.0, capped at startingTimeClamp.
        startingTimeMultiplier = Mathf.Clamp(Mathf.Round(baseStartingTime / GameManager.startingTime * 10f) / 10f, 0f, startingTimeClamp);
        incrementMultiplier = Mathf.Clamp(Mathf.Round(baseIncrement / GameManager.increment * 10f) / 10f, 0f, incrementClamp);
        // Direct ratio, unlike the other settings, so a larger penalty raises it: base 1 with a 3
        // second decrement gives 3.0.
        decrementMultiplier = Mathf.Clamp(Mathf.Round(GameManager.decrement / baseDecrement * 10f) / 10f, 0f, decrementClamp);
        // Example: 0.5 questions per second, 0.8 correct and every other multiplier 1 gives 0.5 *
        // 100 * 0.8 = 40 points.
        totalScore = Mathf.Round(questionsPerSecond * 100 * correctMultiplier * startingTimeMultiplier * incrementMultiplier * decrementMultiplier);

        // values
        questionsPerSecondDisplayer.text = questionsPerSecond.ToString();
        correctDisplayer.text = QuestionManager.questionsCorrect.ToString();
        totalDisplayer.text = QuestionManager.totalQuestions.ToString();
        startingTimeDisplayer.text = GameManager.startingTime.ToString();
        incrementDisplayer.text = string.Format("+{0}s", GameManager.increment);
        decrementDisplayer.text = string.Format("-{0}s", GameManager.decrement);
        // multipliers
        questionsPerSecondMultiplierDisplayer.text = string.Format("{0} x 100", questionsPerSecond);
        // Shown as a percentage, e.g. 0.7 displays as 70%.
        correctMultiplierDisplayer.text = string.Format("{0}%", correctMultiplier * 100);
        startingTimeMultiplierDisplayer.text = string.Format("x{0}", startingTimeMultiplier);
        incrementMultiplierDisplayer.text = string.Format("x{0}", incrementMultiplier);
        decrementMultiplierDisplayer.text = string.Format("x{0}", decrementMultiplier);
        // score
        totalScoreDisplayer.text = string.Format("{0} points", totalScore);
    }
}

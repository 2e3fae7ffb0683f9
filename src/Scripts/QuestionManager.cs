/*
 * Runs a timed quiz. Start builds the question list from the selected topics, and GenerateQuestion
 * spawns one question object at a time from a pool drawn without repeats. The answer callbacks add
 * or remove time and count results in static totals, which the results scene reads once Update
 * moves on at zero time.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class QuestionManager : MonoBehaviour
{
    public float time;
    public static int questionsCorrect, totalQuestions;
    public GameObject questionObject;
    public TextMeshProUGUI timeText, rightText;
    public List<Question> questions;
    public List<Question> newQuestions;

    private void Start()
    {
        for (int topicNumber = 0; topicNumber < 4; topicNumber++)
        {
            // A topic is loaded when its toggle was on, or when no toggle was on, in which case
            // all four are loaded.
            if (GameManager.topics[topicNumber] || (!GameManager.topics[0] && !GameManager.topics[1] && !GameManager.topics[2] && !GameManager.topics[3]))
            {
                string[] rawTopicQuestions = Topics.topics[topicNumber].Split(';', System.StringSplitOptions.None);
                // Fields are separated by ';' and every six consecutive fields form one question:
                // the text with its first two characters dropped, then four answers and the
                // correct answer number, each with its first character dropped.
                for (int i = 0; i < rawTopicQuestions.Length; i += 6)
                {
                    Question newQuestion = new Question();
                    newQuestion.question = rawTopicQuestions[i].Substring(2, rawTopicQuestions[i].Length - 2);
                    newQuestion.answer1 = rawTopicQuestions[i + 1].Substring(1, rawTopicQuestions[i + 1].Length - 1);
                    newQuestion.answer2 = rawTopicQuestions[i + 2].Substring(1, rawTopicQuestions[i + 2].Length - 1);
                    newQuestion.answer3 = rawTopicQuestions[i + 3].Substring(1, rawTopicQuestions[i + 3].Length - 1);
                    newQuestion.answer4 = rawTopicQuestions[i + 4].Substring(1, rawTopicQuestions[i + 4].Length - 1);
                    newQuestion.correctAnswer = int.Parse(rawTopicQuestions[i + 5].Substring(1, rawTopicQuestions[i + 5].Length - 1));
                    questions.Add(newQuestion);
                }
            }
        }

        foreach (Question question in questions)
        {
            newQuestions.Add(question);
        }

        questionsCorrect = 0;
        totalQuestions = 0;
        GenerateQuestion();
        time = GameManager.startingTime;
    }

    private void Update()
    {
        time -= Time.deltaTime;
        if (time < 0f)
        {
            time = 0f;
        }
        timeText.text = (Mathf.Round(time * 100f) / 100f).ToString();

        if (time == 0f)
        {
            timeText.text = "0.00";
        }
        rightText.text = string.Format("{0} / {1}", questionsCorrect, totalQuestions);

        if (time <= 0f)
        {
            FindFirstObjectByType<GameManager>().TransitionToNext();
        }
    }

    public void GenerateQuestion()
    {
        int randomQuestionIndex = Random.Range(0, newQuestions.Count);
        GameObject newQuestion = Instantiate(questionObject);
        newQuestion.GetComponent<QuestionUI>().question = newQuestions[randomQuestionIndex];
        newQuestions.Remove(newQuestions[randomQuestionIndex]);
        // Once every question has been drawn, the pool is refilled so the next draw can start
        // over.
        if (newQuestions.Count == 0)
        {
            foreach (Question question in questions)
            {
                newQuestions.Add(question);
            }
        }
    }

    public void QuestionCorrect()
    {
        // Answers that arrive after the timer hits zero change neither the score nor the time.
        if (time > 0)
        {
            questionsCorrect++;
            totalQuestions++;
            time += GameManager.increment;
            GenerateQuestion();
        }
    }
    public void QuestionIncorrect()
    {
        if (time > 0)
        {
            totalQuestions++;
            // This can push time below zero; Update clamps it to zero on the next frame and ends
            // the round.
            time -= GameManager.decrement;
            GenerateQuestion();
        }
    }
}

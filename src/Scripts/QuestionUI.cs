/*
 * Shows one question on its own canvas and forwards the player's choice to QuestionManager, then
 * plays the out animation; DestroyQuestion removes the object.
 */
using UnityEngine;
using TMPro;
public class QuestionUI : MonoBehaviour
{
    public TextMeshProUGUI numberText, questionText, answer1Text, answer2Text, answer3Text, answer4Text;
    public Question question;

    private QuestionManager questionManager;
    private Animator anim;

    void Start()
    {
        questionManager = FindFirstObjectByType<QuestionManager>();
        anim = GetComponent<Animator>();
        GetComponent<Canvas>().worldCamera = Camera.main;
        // totalQuestions counts answered questions, so adding one numbers the question on screen,
        // e.g. the first one shows Question 1.
        numberText.text = string.Format("Question {0}:", QuestionManager.totalQuestions + 1);
        questionText.text = question.question;
        answer1Text.text = question.answer1;
        answer2Text.text = question.answer2;
        answer3Text.text = question.answer3;
        answer4Text.text = question.answer4;
    }
    public void ReportQuestionResult(int choice)
    {
        // choice is compared with the parsed answer number, so button choices must use the same
        // numbering.
        if (choice == question.correctAnswer)
        {
            questionManager.QuestionCorrect();
        }
        else
        {
            questionManager.QuestionIncorrect();
        }
        anim.SetTrigger("out");
    }
    public void DestroyQuestion()
    {
        Destroy(gameObject);
    }
}

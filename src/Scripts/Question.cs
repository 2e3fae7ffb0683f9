// one four-choice question; correctAnswer is the number of the right answer, 1 to 4
[System.Serializable]
public class Question
{
    public string question, answer1, answer2, answer3, answer4;
    /// <summary>
    /// Tests pick a wrong answer as correctAnswer % 4 + 1, staying within 1 to 4.
    /// </summary>
    public int correctAnswer;
}

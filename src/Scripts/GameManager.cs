/*
 * Keeps the round settings in static fields so they persist across scene loads, and changes scenes
 * in two steps: a Transition method stores the target build index and fires the animator's next
 * trigger, then ToNext loads that scene or quits when the index is -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
    public static float startingTime;
    public static float increment;
    public static float decrement;
    /// <summary>
    /// One flag per topic; QuestionManager reads these four entries by index.
    /// </summary>
    public static bool[] topics = new bool[4];
    public TMP_InputField startingTimeField;
    public TMP_InputField incrementField;
    public TMP_InputField decrementField;
    public Toggle topic1Toggle;
    public Toggle topic2Toggle;
    public Toggle topic3Toggle;
    public Toggle topic4Toggle;

    private static int targetBuildIndex;
    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }
    public void TransitionToNext()
    {
        // Wraps over three scenes: from build index 2, (2 + 1) % 3 gives 0.
        targetBuildIndex = (SceneManager.GetActiveScene().buildIndex + 1) % 3;
        animator.SetTrigger("next");
    }
    public void TransitionToLast()
    {
        targetBuildIndex = (SceneManager.GetActiveScene().buildIndex - 1) % 3;
        animator.SetTrigger("next");
    }
    public void TransitionToQuit()
    {
        targetBuildIndex = -1;
        animator.SetTrigger("next");
    }
    private void ToNext()
    {
        if (targetBuildIndex == -1)
        {
            Application.Quit();
        }
        else
        {
            SceneManager.LoadScene(targetBuildIndex);
        }
    }

    public void UpdateValues()
    {
        // float.Parse throws on empty or non-numeric text, and every field and toggle after the
        // failing one keeps its old value.
        startingTime = float.Parse(startingTimeField.text);
        increment = float.Parse(incrementField.text);
        decrement = float.Parse(decrementField.text);

        topics[0] = topic1Toggle.isOn;
        topics[1] = topic2Toggle.isOn;
        topics[2] = topic3Toggle.isOn;
        topics[3] = topic4Toggle.isOn;
    }
}

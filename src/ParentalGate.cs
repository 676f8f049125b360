using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 家长验证: a sum or product of two small numbers with three answer buttons.
/// Children: txt_title, txt_question (Text), btn_answer0..btn_answer2 (Button) each with a
/// txt_answer (Text), btn_close (Button).
/// </summary>
public class ParentalGate : MonoBehaviour
{
    public event Action onParentAgree;
    public event Action onParentNotAgree;

    private const int answerCount = 3;
    private int[] answers = new int[answerCount];
    private int rightAnswer;

    /// <summary>
    /// Sets a new question; called by UIManager each time the gate is shown.
    /// </summary>
    public void RefreshText()
    {
        Text title = transform.Find("txt_title").GetComponent<Text>();
        title.text = LanguageManager.instance.GetTargetStr("Parental Gate");
        title.font = LanguageManager.instance.GetFont();

        int a = UnityEngine.Random.Range(1, 10);
        int b = UnityEngine.Random.Range(1, 10);
        bool isSum = UnityEngine.Random.Range(0, 2) == 0;
        rightAnswer = isSum ? a + b : a * b;
        transform.Find("txt_question").GetComponent<Text>().text = a + (isSum ? " + " : " × ") + b + " = ?";

        // The right answer goes to a random button, the others get different values near it.
        int rightIndex = UnityEngine.Random.Range(0, answerCount);
        for (int i = 0; i < answerCount; i++)
        {
            answers[i] = -1;
        }
        answers[rightIndex] = rightAnswer;
        for (int i = 0; i < answerCount; i++)
        {
            while (answers[i] < 0)
            {
                int value = rightAnswer + UnityEngine.Random.Range(-5, 6);
                if (value >= 0 && Array.IndexOf(answers, value) < 0) answers[i] = value;
            }
            int answer = answers[i];
            Transform btn = transform.Find("btn_answer" + i);
            btn.Find("txt_answer").GetComponent<Text>().text = answer.ToString();
            btn.GetComponent<Button>().onClick.RemoveAllListeners();
            btn.GetComponent<Button>().onClick.AddListener(() => Answer(answer == rightAnswer));
        }

        Button close = transform.Find("btn_close").GetComponent<Button>();
        close.onClick.RemoveAllListeners();
        close.onClick.AddListener(() => Answer(false));
    }

    /// <summary>
    /// The gate closes after any answer; the handlers may destroy it as well.
    /// </summary>
    private void Answer(bool isRight)
    {
        AudioPlayer.Instance.PlayUIButtonSound();
        Action handler = isRight ? onParentAgree : onParentNotAgree;
        if (handler != null) handler();
        Destroy(gameObject);
    }
}

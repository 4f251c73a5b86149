/*
 * Lazily created singleton holding multiple-choice questions, answer checks and a per-question
 * countdown. The caller must set multipleChoiceQAs before use and run startCountDown as a
 * coroutine. Each frame the countdown reports the rounded seconds left through OnCountDownUpdated,
 * and on timing out it raises OnCountDownCompleted with the question ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultipleChoiceController {
    private static MultipleChoiceController _Instance;

    private string _countDownQuestionID;
    private int _countDownRun;

    private MultipleChoiceController() {
    }

    public static event Action<int> OnCountDownUpdated;         // Parameter is the time left
    public static event Action<string> OnCountDownCompleted;    // Parameter is the question's ID

    #region properties
    public List<MultipleChoiceQA> multipleChoiceQAs { get; set; }

    public static MultipleChoiceController GetInstance() {
        if (_Instance == null) {
            _Instance = new MultipleChoiceController();
        }
        return _Instance;
    }

    public MultipleChoiceQA getRandomQA() {
        // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // picked, and an empty list throws.
        return multipleChoiceQAs[UnityEngine.Random.Range(0, multipleChoiceQAs.Count)];
    }

    public bool isAnswerCorrect(string questionID, string answerID) {
        foreach (MultipleChoiceQA mcQA in multipleChoiceQAs) {
            if (mcQA.ID == questionID) {
                return mcQA.answerID == answerID;
            }
        }
        Debug.LogWarning("No question with ID: " + questionID);
        return false;
    }

    public IEnumerator startCountDown(string questionID) {
        _countDownQuestionID = questionID;
        // Each start bumps the run counter, so an older countdown loop sees a different number and
        // exits without firing completion.
        int run = ++_countDownRun;
        foreach (MultipleChoiceQA mcQA in multipleChoiceQAs) {
            if (mcQA.ID == questionID) {
                float finishTime = Time.time + mcQA.timeOut;
                // The loop also ends when stopCountDown clears the ID or another question starts.
                // Completion fires only if time actually ran out. For a timeOut of 10 started at t
                // = 3, updates report 10 down to 0 until t passes 13.
                while (Time.time <= finishTime && _countDownQuestionID == questionID && _countDownRun == run) {
                    dispatchCountDown((int) Mathf.Round(finishTime - Time.time));
                    yield return null;
                }

                if (Time.time > finishTime && OnCountDownCompleted != null) {
                    OnCountDownCompleted(questionID);
                }
            }
        }
    }

    private void dispatchCountDown(int timeLeft) {
        if (OnCountDownUpdated != null) {
            OnCountDownUpdated(timeLeft);
        }
    }

    public void stopCountDown() {
        _countDownQuestionID = string.Empty;
    }
    #endregion

    public class MultipleChoiceQA {
        public string ID;
        public string question;
        public List<Choice> choices;
        public string answerID;
        public int timeOut;
    }

    public class Choice {
        public string ID;
        public string text;
    }
}

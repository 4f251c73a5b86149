/*
 * Runs one multiple-choice question screen. updateQuestion shows the question, builds one answer
 * button per choice and starts the shared countdown. A button click (clickedAns) or the countdown
 * ending then moves the game on: to continueGame on a correct answer, or to the mission report on
 * a wrong answer or a timeout. Countdown ticks arrive through static events that refresh the timer
 * label.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestionContinueController : MonoBehaviour {

	public GameController gameController;

	public GameObject go_btn;

	public UILabel uiLabel_question;
	public UILabel uiLabel_CountDown;

	public MultipleChoiceController.MultipleChoiceQA currentQA;

	public UIGrid uiGrid_Ans;

	List<GameObject> list_btn = new List<GameObject>();

	void Awake(){
		addListener ();
	}

	/// <summary>
	/// These handlers are added in Awake and removed in OnDestroy. The events are static, so
	/// handlers left attached would keep calling this component after it is destroyed.
	/// </summary>
	void addListener(){
		MultipleChoiceController.OnCountDownUpdated += onCountDownUpdated;
		MultipleChoiceController.OnCountDownCompleted += onCountDownCompleted;
	}

	void removeListener(){
		MultipleChoiceController.OnCountDownUpdated -= onCountDownUpdated;
		MultipleChoiceController.OnCountDownCompleted -= onCountDownCompleted;
	}

	void OnDestroy(){
		removeListener ();
	}

	void onCountDownUpdated(int timeLeft){
		updateCountDownLabel (timeLeft);
	}

	void onCountDownCompleted(string questionID){
		//noAnsCompleted
		gameController.toMissionReport();
	}

	void updateCountDownLabel(int timeLeft){
		uiLabel_CountDown.text = timeLeft.ToString ();
	}

	public void updateQuestion(MultipleChoiceController.MultipleChoiceQA mcqa){
		currentQA = mcqa;
		uiLabel_question.text = mcqa.question;
		createBtn ();

		StartCoroutine(MultipleChoiceController.GetInstance().startCountDown(currentQA.ID));
	}

	public void clickedAns(string ansID){
		if (MultipleChoiceController.GetInstance ().isAnswerCorrect (currentQA.ID, ansID)) {
			//correct
			gameController.continueGame ();
		} else {
			//wrong
			gameController.toMissionReport ();
		}

		MultipleChoiceController.GetInstance ().stopCountDown ();
	}

	void createBtn(){
		list_btn = new List<GameObject> ();
		for (int i = 0, currentQAChoicesCount = currentQA.choices.Count; i < currentQAChoicesCount; i++) {
			GameObject go = (GameObject)Instantiate (go_btn);
			// Setting the parent keeps the world transform, so local position and scale are reset
			// before the grid's Reposition lays the buttons out.
			go.transform.parent = this.uiGrid_Ans.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			QuestionBtn qb = go.GetComponent<QuestionBtn> ();
			qb.updateAnsLabel (currentQA.choices [i]);

			list_btn.Add (go);
		}

		uiGrid_Ans.Reposition ();
	}

	public void closeQuestionPage(){
		resetBtn ();
	}

	void resetBtn(){
		if (list_btn.Count == 0) {
			return;
		}

		for (int i = list_btn.Count - 1; i >= 0; i--) {
			Destroy (list_btn [i]);
		}
		return;
	}
}

/*
 * Shows one answer choice on a button and, when the button is clicked, passes that choice's ID to
 * the question controller that created it.
 */
using UnityEngine;

public class QuestionBtn : MonoBehaviour {

	public QuestionContinueController questionContinueController;

	MultipleChoiceController.Choice currentChoice;
	public UILabel uiLabel_ans;

	void OnClick(){
		clicked ();
	}

	void clicked(){
		questionContinueController.clickedAns (currentChoice.ID);
	}

	public void updateAnsLabel(MultipleChoiceController.Choice choice){
		currentChoice = choice;
		updateLabel ();
	}

	void updateLabel(){
		Debug.Log (currentChoice.text);
		uiLabel_ans.text = currentChoice.text;
	}
}

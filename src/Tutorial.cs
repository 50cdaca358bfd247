/*
 * Shows a list of localization terms one step at a time, advancing on each next-move event; after
 * the last step it raises its completion events and destroys itself, and OnDestroy drops the
 * subscription if it goes earlier.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using I2.Loc;

/// <summary>
/// Shows the level's tutorial steps one at a time, moving on after each completed move.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public TextMeshPro label;

	Board board;
	List<string> steps;
	int currentStep;

	/// <summary>
	/// tutorialSteps must hold at least one term, since step 0 is shown at once.
	/// </summary>
	public void Init(Board aBoard, List<string> tutorialSteps) {
		board = aBoard;
		steps = tutorialSteps;
		EventManager.OnNextMoveCanBegin += OnNextMoveCanBegin;
		ShowStep(0);
	}

	void ShowStep(int step) {
		currentStep = step;
		string text = LocalizationManager.GetTermTranslation(steps[step]);
		// A null translation shows the raw term instead.
		label.text = (text != null) ? text : steps[step];
		EventManager.TutorialStepStarted(this);
	}

	void OnNextMoveCanBegin() {
		if (currentStep + 1 < steps.Count) {
			ShowStep(currentStep + 1);
		} else {
			EventManager.OnNextMoveCanBegin -= OnNextMoveCanBegin;
			EventManager.TutorialComplete(this);
			LanbeVanAdManager.TutorialComplete();
			Destroy(gameObject);
		}
	}

	void OnDestroy() {
		EventManager.OnNextMoveCanBegin -= OnNextMoveCanBegin;
	}
}

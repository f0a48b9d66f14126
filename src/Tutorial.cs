using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The guided steps of a tutorial level, from LevelProfile.strTutorial: steps split by ';', each
/// the level-array indexes (row * width + column, first row on top) of the cells to play, "b<id>"
/// for a booster's step, and after '|' the instruction, e.g. "39 40|Swap these two;b3|Tap the wand".
/// </summary>
public class Tutorial : MonoBehaviour {

	public static Tutorial main;

	public bool isActive;
	// The booster this level teaches, 0 for none.
	public int booster;
	public GameObject panel;

	class Step {
		public List<Slot> cells = new List<Slot>();
		public string text = string.Empty;
	}

	List<Step> steps = new List<Step>();
	int step;

	void Awake () {
		main = this;
	}

	/// <summary>
	/// Called by the session once the first board is still.
	/// </summary>
	public void Initialize () {
		LevelProfile p = DataAssistant.main.levelProfile;
		steps.Clear();
		step = booster = 0;
		if (p.isTutorial && FieldData.main.isTutorial() && !string.IsNullOrEmpty(p.strTutorial)) {
			foreach (string part in p.strTutorial.Split(';')) {
				Step s = new Step();
				string[] pieces = part.Split('|');
				if (pieces.Length > 1) s.text = pieces[1].Trim();
				foreach (string token in pieces[0].Split(new char[] { ' ', ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
					int n;
					if (token[0] == 'b' && int.TryParse(token.Substring(1), out n)) {
						if (booster == 0) booster = n;
					} else if (int.TryParse(token, out n)) {
						Slot slot = FieldAssistant.main.GetSlot(n % p.width, p.height - 1 - n / p.width);
						if (slot) s.cells.Add(slot);
					}
				}
				steps.Add(s);
			}
		}
		isActive = steps.Count > 0;
		if (isActive) Show();
		else if (panel) panel.SetActive(false);
	}

	void Update () {
		// Chips that fall into the step's cells take part too.
		if (!isActive) return;
		foreach (Slot s in steps[step].cells) if (s && s.GetChip()) s.GetChip().isTutorial = true;
	}

	void Show () {
		if (panel) panel.SetActive(true);
		foreach (Slot s in steps[step].cells) if (s) s.SetActiveLight(true);
		InstructionUI ui = FindObjectOfType<InstructionUI>();
		if (ui) ui.SetInstruction(steps[step].text);
	}

	void Hide () {
		foreach (Slot s in steps[step].cells) {
			if (!s) continue;
			s.SetActiveLight(false);
			if (s.GetChip()) s.GetChip().isTutorial = false;
		}
	}

	public bool CheckHighlightItems (Chip a, Chip b) {
		if (!isActive) return true;
		return a && b && a.parentSlot && b.parentSlot && CheckHighlightItems(a.parentSlot.slot) && CheckHighlightItems(b.parentSlot.slot);
	}

	public bool CheckHighlightItems (Slot slot) {
		return !isActive || steps[step].cells.Contains(slot);
	}

	public void NextTutorial () {
		if (!isActive) return;
		Hide();
		step++;
		if (step < steps.Count) Show();
		else Finish();
	}

	public void Skip_OnClick () {
		if (!isActive) return;
		Hide();
		Finish();
		if (booster != 0) FieldData.main.RemoveTutorial(DataAssistant.main.levelProfile.level, new BoosterObj(booster, 1));
	}

	/// <summary>
	/// A level without a booster to teach is not taught again; a booster's level is dropped by
	/// BoosterSupport once that booster is used up.
	/// </summary>
	void Finish () {
		isActive = false;
		step = 0;
		if (panel) panel.SetActive(false);
		InstructionUI ui = FindObjectOfType<InstructionUI>();
		if (ui) ui.SetInstruction(string.Empty);
		if (booster == 0) {
			FieldData.main.tutorials.Remove(DataAssistant.main.levelProfile.level);
			FieldData.main.SaveGameData();
		}
	}
}

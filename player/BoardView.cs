using System.Text;
using UnityEngine;

/// <summary>
/// The Game screen as text: the board as a grid, then score, moves or time and the goal counters.
/// </summary>
public static class BoardView
{
	const string Colours = "RGBYPW";
	const string Enemies = "sfpten";

	/// <summary>
	/// One cell a slot, row 8 at the top: the piece (R G B Y P W colours; F fire, C crystal, K book,
	/// T bat, O bottle, M mix effect; enemies s f p t e n; X block; '.' empty), the colour of a fire or
	/// crystal bomb in small letters, and a layer mark (i ice, w web, g ghost). No slot: blank.
	/// </summary>
	public static string Show()
	{
		FieldAssistant field = FieldAssistant.main;
		if (!field || field.field == null) return "  (no board)\n";
		int w = field.field.width, h = field.field.height;
		StringBuilder s = new StringBuilder("  board:");
		for (int x = 0; x < w; x++) s.Append(" " + x + "  ");
		s.Append('\n');
		for (int y = h - 1; y >= 0; y--) {
			s.Append("      " + y + " ");
			for (int x = 0; x < w; x++) s.Append(' ').Append(Cell(field.GetSlot(x, y)));
			s.Append('\n');
		}
		s.Append("  legend: R G B Y P W colours, F fire, C crystal, K book, T bat, O bottle, M mix, s f p t e n enemies, X block; i ice, w web, g ghost\n");
		s.Append(Status());
		return s.ToString();
	}

	static string Cell(Slot slot)
	{
		if (!slot) return "   ";
		char piece = '.', colour = ' ', layer = ' ';
		Chip chip = slot.GetChip();
		if (slot.GetBlock()) piece = 'X';
		else if (chip) {
			switch (chip.chipType) {
			case "SimpleChip": piece = Letter(chip.id); break;
			case "FireBomb": piece = 'F'; colour = char.ToLower(Letter(chip.id)); break;
			case "CrystalBomb": piece = 'C'; colour = char.ToLower(Letter(chip.id)); break;
			case "BookBomb": piece = 'K'; break;
			case "Bat": piece = 'T'; break;
			case "Bottle": piece = 'O'; break;
			case "Enemy": piece = chip.enemy >= 1 && chip.enemy <= 6 ? Enemies[chip.enemy - 1] : 'e'; break;
			default: piece = 'M'; break;
			}
		}
		if (slot.GetGhost()) layer = 'g';
		else if (slot.GetIce()) layer = 'i';
		else if (slot.GetWeb()) layer = 'w';
		return new string(new[] { piece, colour, layer });
	}

	static char Letter(int id)
	{
		return id >= 0 && id < Colours.Length ? Colours[id] : '?';
	}

	/// <summary>Score and stars, moves or seconds left, and what the goal still asks for.</summary>
	static string Status()
	{
		SessionAssistant session = SessionAssistant.main;
		LevelProfile profile = DataAssistant.main ? DataAssistant.main.levelProfile : null;
		if (!session || profile == null) return "";
		StringBuilder s = new StringBuilder();
		int stars = session.score > profile.thirdStarScore ? 3 : session.score > profile.secondStarScore ? 2 : session.score > profile.firstStarScore ? 1 : 0;
		s.Append("  level " + profile.level + "  score " + session.score + " (stars " + stars + ", " + profile.firstStarScore + "/"
			+ profile.secondStarScore + "/" + profile.thirdStarScore + ")");
		if (profile.gameMode == GameMode.Timer) s.Append("  time " + Mathf.Max(0, Mathf.FloorToInt(session.timeLeft)));
		else s.Append("  moves " + session.movesCount);
		s.Append("\n  goal " + profile.target + ":");
		switch (profile.target) {
		case FieldTarget.Score: s.Append(" reach " + profile.firstStarScore); break;
		case FieldTarget.Ice: s.Append(" ice " + session.ice); break;
		case FieldTarget.Web: s.Append(" web " + session.web); break;
		case FieldTarget.Mission: s.Append(" bottles " + session.mission); break;
		case FieldTarget.Enemy:
			if (profile.spiderAge > 0) s.Append(" spiders " + session.spider);
			if (profile.frogAge > 0) s.Append(" frogs " + session.frog);
			if (profile.penguineAge > 0) s.Append(" penguins " + session.penguine);
			if (profile.tombAge > 0) s.Append(" tombs " + session.tomb);
			if (profile.narrowAge > 0) s.Append(" narrows " + FieldAssistant.main.field.narrowNumber);
			break;
		case FieldTarget.Collection:
			foreach (ItemType t in System.Enum.GetValues(typeof(ItemType))) {
				int left = FieldAssistant.main.levelInfo.getChip(t);
				if (left > 0) s.Append(" " + t + " " + left);
			}
			break;
		}
		s.Append('\n');
		return s.ToString();
	}
}

/*
 * Session builds the field, takes the starting counts of enemies, ice, web and missions, then
 * makes one pass per frame until a win or a loss sets finished. The wait flag keeps the player
 * from swapping from any change until CheckEnd finds the board playable. OnSwap, called after a
 * swap goes through, starts the cycle again by setting turn, dirty and wait. A dead board is
 * shuffled at most three times between moves, and then play is handed back anyway. Popups call
 * back into the extra-move, trap, reward and lose methods, which either resume play or end the
 * session.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a level from start to end. Lines of three or more clear whenever nothing falls or swaps;
/// once every counter that effects raise is down for a few frames the board is still: after a move
/// the enemies act once, then the goal, the moves or time, a trap and a dead board are checked.
/// </summary>
public class SessionAssistant : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the instance that woke last is the one other code reaches.
	/// </summary>
	public static SessionAssistant main;

	public int score;
	/// <summary>
	/// Counts clearing passes since the last move. OnSwap and Settled set it to 1 and ClearMatches
	/// adds one after each pass, so the third pass of a chain clears while it is 3.
	/// </summary>
	public int amountScore = 1;
	public int movesCount;
	public float timeLeft;
	public bool isPlaying;
	/// <summary>
	/// Set at the first still board. Refresh counts the time down only while both this and
	/// isPlaying are set.
	/// </summary>
	public bool beginTimer;
	/// <summary>
	/// Stays true from any change until CheckEnd reaches its end, and CanSwap refuses while it is
	/// set.
	/// </summary>
	public bool wait = true;
	public bool reallyFinish;

	// Raised while something is busy: effects (matching), falling or gliding chips (gravity), swaps (animate).
	public int matching;
	public int gravity;
	public int eventCount;
	public int animate;

	/// <summary>
	/// ice_ is the count at the start and ice the count refreshed each frame. destroyedIce is their
	/// difference floored at 0: 10 at the start and 7 now gives 3. web works the same way.
	/// </summary>
	public int ice, ice_, destroyedIce;
	public int web, web_, destroyedWeb;
	public int mission;
	public int spider, frog, penguine, tomb;
	public int narrow_total, narrow_die;

	// The level reward shown before the win popup.
	public ShowReward showReward;

	/// <summary>
	/// Maps each pair of bomb types to the name of the effect a mix spawns. Each pair is listed in
	/// one order only, so whether a reversed pair is found depends on how BombPair compares its
	/// names. A miss makes OnSwap count the move but spawn no mix.
	/// </summary>
	static readonly Dictionary<BombPair, string> mixes = new Dictionary<BombPair, string>() {
		{ new BombPair("FireBomb", "FireBomb"), "FireFireMixEffect" },
		{ new BombPair("FireBomb", "CrystalBomb"), "FireCrystalMixEffect" },
		{ new BombPair("FireBomb", "BookBomb"), "FireBookMixEffect" },
		{ new BombPair("CrystalBomb", "CrystalBomb"), "CrystalCrystalMixEffect" },
		{ new BombPair("CrystalBomb", "BookBomb"), "CrystalBookMixEffect" },
		{ new BombPair("BookBomb", "BookBomb"), "BookBookMixEffect" }
	};

	/// <summary>
	/// One shape of a single colour. cells holds no duplicates, longest is its longest single run,
	/// h and v say whether it contains a row run and a column run, and cross is the first cell
	/// where two runs met.
	/// </summary>
	class Group {
		public List<Slot> cells = new List<Slot>();
		public int colour, longest;
		public bool h, v;
		public Slot cross;
	}

	/// <summary>
	/// started turns on at the first still board. finished ends the Session loop. dirty means
	/// something changed since the last Settled. waitingExtra and blasted hold play while the extra
	/// offer or the trap popup is open.
	/// </summary>
	bool started, finished, dirty, waitingExtra, blasted, shuffling, scoreTarget, iapCounted, winShown;
	/// <summary>
	/// turn is 1 after a swap, 2 once the enemies have had their go, and 0 once settled. blastMoves
	/// is -1 on levels without the trap, otherwise the moves left before it goes off.
	/// </summary>
	int turn, still, movementID, shuffles, blastMoves = -1;
	/// <summary>
	/// Until this time the board does not count as quiet, which gives an enemy turn 0.8 s to play
	/// out.
	/// </summary>
	float quietUntil;
	Slot lastA, lastB;

	LevelProfile Profile { get { return DataAssistant.main.levelProfile; } }
	bool Timed { get { return Profile.gameMode == GameMode.Timer; } }

	/// <summary>
	/// Both limits are copied whatever the mode, since only one of them is read later.
	/// </summary>
	void Awake () {
		main = this;
		movesCount = Profile.moveCount;
		timeLeft = Profile.duraction;
	}

	void Start () {
		StartCoroutine(Session());
	}

	IEnumerator Session () {
		FieldAssistant.main.CreateField();
		Field f = FieldAssistant.main.field;
		spider = f.spiderNumber;
		frog = f.frogNumber;
		penguine = f.penguineNumber;
		tomb = f.tombNumber;
		narrow_total = f.narrowNumber;
		ice_ = ice = f.getIceNumber();
		web_ = web = f.getWebNumber();
		mission = f.getMissionNumber();
		LevelInfo info = FieldAssistant.main.levelInfo;
		// blastMoves stays -1 unless the level has blast entries and a positive max.
		if (info.blast.Count > 0 && info.max > 0) blastMoves = info.max;
		GamePlayUI.main.Initialize();
		GamePlayUI.main.ChangeTarget(Profile.target.ToString());
		// Starts dirty so that the first still board reaches Settled and starts play.
		dirty = true;
		while (!finished) {
			yield return null;
			Refresh();
			// Because of short-circuit evaluation, ClearMatches runs only when nothing swaps or
			// falls. Any activity resets the count of still frames.
			if (animate > 0 || gravity > 0 || ClearMatches() || !Quiet()) {
				still = 0;
				dirty = true;
				wait = true;
				continue;
			}
			// Settled needs four quiet frames in a row after a change: a clear in frame 1 followed
			// by quiet frames 2 to 5 runs Settled in frame 5.
			if (!dirty || ++still < 4) continue;
			still = 0;
			dirty = false;
			Settled();
		}
	}

	/// <summary>
	/// The timer pauses while FieldData.unable or endGame is set. When it hits 0, play stops and
	/// dirty makes the next still board reach CheckEnd.
	/// </summary>
	void Refresh () {
		Field f = FieldAssistant.main.field;
		ice = f.getIceNumber();
		web = f.getWebNumber();
		destroyedIce = Mathf.Max(0, ice_ - ice);
		destroyedWeb = Mathf.Max(0, web_ - web);
		if (Timed && isPlaying && beginTimer && !FieldData.unable && !ControlAssistant.main.endGame && timeLeft > 0) {
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0) {
				timeLeft = 0;
				isPlaying = false;
				dirty = true;
			}
		}
	}

	/// <summary>
	/// Also waits while a swap animates with any crystal bomb in the scene, and while any mix
	/// effect exists; both are found by scanning the scene every frame.
	/// </summary>
	bool Quiet () {
		return matching <= 0 && !Bat.isActive && !shuffling && Time.time >= quietUntil
			&& !(AnimationAssistant.main.swaping && FindObjectOfType<CrystalBomb>()) && !FindObjectOfType<BombMixEffect>();
	}

	void Settled () {
		if (!started) {
			started = true;
			// What the first board cleared by itself is not the player's.
			score = 0;
			isPlaying = beginTimer = true;
			NotificationCenter.DefaultCenter.PostNotification(this, "updateScore");
			NotificationCenter.DefaultCenter.PostNotification(this, "updateTimer");
			if (Tutorial.main) Tutorial.main.Initialize();
		}
		// While the extra offer or the trap popup is open, nothing more is checked; Resume clears
		// both flags.
		if (waitingExtra || blasted) return;
		if (turn == 1) {
			turn = 2;
			// Enemies skip their turn when the goal and the first star are already met. If any
			// enemy acted, the board waits 0.8 s and settles again, and turn is then 2 so they do
			// not act twice.
			if (!(GoalDone() && score >= Profile.firstStarScore) && Enemies()) {
				quietUntil = Time.time + 0.8f;
				dirty = true;
				return;
			}
		}
		turn = 0;
		amountScore = 1;
		NotificationCenter.DefaultCenter.PostNotification(this, "Tick");
		NotificationCenter.DefaultCenter.PostNotification(this, "Trigger");
		CheckEnd();
	}

	/// <summary>
	/// The order matters. A met clearing goal wins at once if the first star is reached, even on
	/// the last move. A met goal below the first star switches the HUD target to Score once, and
	/// play goes on until the score or the limit is reached.
	/// </summary>
	void CheckEnd () {
		LevelProfile p = Profile;
		bool scoreLevel = p.target == FieldTarget.Score || p.target == FieldTarget.EAT_5_SNAILS;
		bool reached = score >= p.firstStarScore;
		if (!scoreLevel && GoalDone()) {
			if (reached) {
				StartCoroutine(Win());
				return;
			}
			if (!scoreTarget) {
				scoreTarget = true;
				GamePlayUI.main.ChangeTarget("Score");
			}
		}
		// For score goals, reaching the first star wins only here, once moves or time run out:
		// with firstStarScore 500, a score of 600 with moves left keeps playing.
		if (Timed ? timeLeft <= 0 : movesCount <= 0) {
			if (scoreLevel && reached) StartCoroutine(Win());
			else OutOfSteps();
			return;
		}
		// Reaches 0 only through OnSwap. blasted then holds Settled until ResetBlastTimer resumes
		// play.
		if (blastMoves == 0) {
			blasted = true;
			Stop();
			UIServer.main.ShowUniquePage("BlastPopup");
			return;
		}
		// A board no shuffle can fix is left to the boosters.
		if (shuffles < 3 && !HasMove(Grid(false))) {
			shuffles++;
			StartCoroutine(Shuffle());
			return;
		}
		wait = false;
	}

	/// <summary>
	/// Score and EAT_5_SNAILS fall through and always return false.
	/// </summary>
	bool GoalDone () {
		switch (Profile.target) {
		case FieldTarget.Enemy:
			// The Enemy goal is unmet while any egg's chip still sits on a cell, and also until
			// all four enemy counts and the field's narrow count reach zero.
			foreach (Egg egg in FindObjectsOfType<Egg>()) if (egg.chip && egg.chip.parentSlot) return false;
			return spider + frog + penguine + tomb <= 0 && FieldAssistant.main.field.narrowNumber <= 0;
		case FieldTarget.Ice: return ice <= 0;
		case FieldTarget.Web: return web <= 0;
		case FieldTarget.Mission: return mission <= 0;
		case FieldTarget.Collection: return FieldAssistant.main.levelInfo.CheckCollectAllItems();
		}
		return false;
	}

	void Stop () {
		isPlaying = false;
		ControlAssistant.main.endGame = true;
	}

	void Resume () {
		waitingExtra = blasted = false;
		isPlaying = true;
		ControlAssistant.main.endGame = false;
		dirty = true;
	}

	#region Enemies
	/// <summary>
	/// Only uncrushed pets whose chip sits in a visible row act. Rows at or above
	/// FieldAssistant.height are skipped, here and in the searches below.
	/// </summary>
	bool Enemies () {
		bool any = false;
		foreach (Pet p in FindObjectsOfType<Pet>()) {
			Chip c = p.GetComponent<Chip>();
			if (p.isCrush || !c || !c.parentSlot || c.parentSlot.slot.y >= FieldAssistant.height) continue;
			p.EnemyActive();
			any = true;
		}
		// Ghosts spread by one cell a move in which none was hit and no tomb called one.
		if (!Ghost.Active) {
			List<Vector2> list = FieldAssistant.main.field.getListOfGhost();
			if (list.Count > 0) {
				// One ghost, picked at random, spreads; any becomes true only if that cell really
				// holds a ghost.
				Vector2 v = list[Random.Range(0, list.Count)];
				Slot s = FieldAssistant.main.GetSlot((int)v.x, (int)v.y);
				if (s && s.GetGhost()) {
					s.GetGhost().GetNewGhost();
					any = true;
				}
			}
		}
		return any;
	}

	/// <summary>
	/// Finds the bomb at the smallest Manhattan distance from slot on a visible cell without a
	/// ghost, the first one found winning ties. side is then the side of slot whose neighbour lies
	/// nearest that bomb, with ties going to Top, then Bottom, Right, Left. side stays Null when
	/// slot has no neighbours, and null is returned when there is no bomb.
	/// </summary>
	public Chip FindNearestPowerup (Slot slot, out Side side) {
		side = Side.Null;
		Chip best = null;
		int bestDistance = int.MaxValue;
		foreach (Slot s in FieldAssistant.main.slots.Values) {
			Chip c = s ? s.GetChip() : null;
			if (!c || !Special(c) || c.eated || c.destroing || s.y >= FieldAssistant.height || s.GetGhost()) continue;
			int d = Mathf.Abs(s.x - slot.x) + Mathf.Abs(s.y - slot.y);
			if (d < bestDistance) {
				bestDistance = d;
				best = c;
			}
		}
		if (!best) return null;
		Slot target = best.parentSlot.slot;
		bestDistance = int.MaxValue;
		foreach (Side sd in new Side[] { Side.Top, Side.Bottom, Side.Right, Side.Left }) {
			Slot n = slot[sd];
			if (!n) continue;
			int d = Mathf.Abs(n.x - target.x) + Mathf.Abs(n.y - target.y);
			if (d < bestDistance) {
				bestDistance = d;
				side = sd;
			}
		}
		return best;
	}

	/// <summary>
	/// The cells a bat should go for: what the goal asks to clear, in random order.
	/// </summary>
	public List<Slot> FindAuthority () {
		List<Slot> list = new List<Slot>();
		FieldTarget t = Profile.target;
		foreach (Slot s in FieldAssistant.main.slots.Values) {
			if (!s || s.y >= FieldAssistant.height) continue;
			Chip c = s.GetChip();
			bool hit;
			switch (t) {
			case FieldTarget.Enemy: hit = c && c.chipType == "Enemy"; break;
			case FieldTarget.Ice: hit = s.GetIce(); break;
			case FieldTarget.Web: hit = s.GetWeb(); break;
			case FieldTarget.Collection: hit = c && c.id >= 0 && FieldAssistant.main.levelInfo.getChip((ItemType)c.id) > 0; break;
			// Score, Mission and the other goals send bats to blocks and ghosts.
			default: hit = s.GetBlock() || s.GetGhost(); break;
			}
			// Inserting each hit at a random index from 0 to the list's length gives every order
			// of the list the same chance.
			if (hit) list.Insert(Random.Range(0, list.Count + 1), s);
		}
		return list;
	}
	#endregion

	#region Matches
	static bool Special (Chip c) {
		return c && (c.chipType == "FireBomb" || c.chipType == "CrystalBomb" || c.chipType == "BookBomb");
	}

	static bool ColourChip (Chip c) {
		return c && c.chipType == "SimpleChip" && c.id >= 0;
	}

	/// <summary>
	/// The colour a cell counts with in a line, or -1. Bombs other than the book keep their colour.
	/// </summary>
	static int Colour (Slot s, bool stable) {
		if (!s || s.GetGhost()) return -1;
		Chip c = s.GetChip();
		// With stable set, a chip still moving has no colour, so ClearMatches waits for it to
		// land. HasMove and Shuffle pass false and count it.
		if (!c || c.destroing || c.eated || (stable && c.move) || c.id < 0) return -1;
		return c.chipType == "SimpleChip" || c.chipType == "FireBomb" || c.chipType == "CrystalBomb" ? c.id : -1;
	}

	int[,] Grid (bool stable) {
		Field f = FieldAssistant.main.field;
		int[,] g = new int[f.width, f.height];
		for (int x = 0; x < f.width; x++)
			for (int y = 0; y < f.height; y++)
				g[x, y] = Colour(FieldAssistant.main.GetSlot(x, y), stable);
		return g;
	}

	/// <summary>
	/// Counts equal colours outward from (x, y), first along the row and then along the column; for
	/// R R _ R, moving an R into the gap counts 4.
	/// </summary>
	static bool LineAt (int[,] g, int x, int y) {
		int c = g[x, y];
		if (c < 0) return false;
		int w = g.GetLength(0), h = g.GetLength(1), n = 1;
		for (int i = x - 1; i >= 0 && g[i, y] == c; i--) n++;
		for (int i = x + 1; i < w && g[i, y] == c; i++) n++;
		if (n >= 3) return true;
		n = 1;
		for (int i = y - 1; i >= 0 && g[x, i] == c; i--) n++;
		for (int i = y + 1; i < h && g[x, i] == c; i++) n++;
		return n >= 3;
	}

	/// <summary>
	/// dir 0 scans rows and dir 1 columns, so every row run reaches AddRun before any column run. A
	/// run ends at the first different colour or at -1, and only runs of three or more are kept.
	/// </summary>
	List<Group> FindGroups (int[,] g) {
		List<Group> groups = new List<Group>();
		int w = g.GetLength(0), h = g.GetLength(1);
		for (int dir = 0; dir < 2; dir++) {
			int lines = dir == 0 ? h : w, len = dir == 0 ? w : h;
			for (int a = 0; a < lines; a++) {
				for (int b = 0; b < len; ) {
					int c = dir == 0 ? g[b, a] : g[a, b], e = b + 1;
					while (c >= 0 && e < len && (dir == 0 ? g[e, a] : g[a, e]) == c) e++;
					if (c >= 0 && e - b >= 3) {
						List<Slot> run = new List<Slot>();
						for (int i = b; i < e; i++) run.Add(dir == 0 ? FieldAssistant.main.GetSlot(i, a) : FieldAssistant.main.GetSlot(a, i));
						AddRun(groups, run, dir == 0, c);
					}
					b = e;
				}
			}
		}
		return groups;
	}

	/// <summary>
	/// Runs that share a cell make one shape; rows come first, so a shared cell is a corner.
	/// </summary>
	static void AddRun (List<Group> groups, List<Slot> run, bool horizontal, int colour) {
		// Merges the new run with every earlier group it shares a cell with, so a column crossing
		// two row groups joins all three. A shared cell has one colour, so the merged runs always
		// match. An earlier cross is kept.
		Group group = new Group { colour = colour, longest = run.Count, h = horizontal, v = !horizontal };
		for (int i = groups.Count - 1; i >= 0; i--) {
			Group o = groups[i];
			Slot shared = run.Find(s => o.cells.Contains(s));
			if (!shared) continue;
			group.cross = o.cross ? o.cross : shared;
			group.cells.AddRange(o.cells);
			group.h |= o.h;
			group.v |= o.v;
			group.longest = Mathf.Max(group.longest, o.longest);
			groups.RemoveAt(i);
		}
		foreach (Slot s in run) if (!group.cells.Contains(s)) group.cells.Add(s);
		groups.Add(group);
	}

	bool ClearMatches () {
		// Each bomb cell is picked before its group is crushed, because BombCell needs the plain
		// chip still in place. New bombs are placed only after every group is crushed.
		List<Group> groups = FindGroups(Grid(true));
		if (groups.Count == 0) return false;
		eventCount++;
		List<Group> made = new List<Group>();
		List<Slot> places = new List<Slot>();
		foreach (Group g in groups) {
			Slot at = BombCell(g);
			foreach (Slot s in g.cells) Crush(s);
			if (at) {
				made.Add(g);
				places.Add(at);
			}
		}
		for (int i = 0; i < made.Count; i++) {
			Group g = made[i];
			Slot s = places[i];
			Vector3 pos = s.transform.position;
			// Five in a line makes a book whatever the shape, a row and a column together make a
			// crystal, and a straight four makes a fire bomb. An L of 3 and 3 gives a crystal, an
			// L of 5 and 3 a book.
			if (g.longest >= 5) {
				FieldAssistant.main.GetNewBookBomb(s.x, s.y, pos);
				s.SetScore(ScoreConstant.BookBornScore, 1);
			} else if (g.h && g.v) {
				FieldAssistant.main.GetNewCrystalBomb(s.x, s.y, pos, g.colour);
				s.SetScore(ScoreConstant.CrystalBornScore, 1);
			} else {
				FieldAssistant.main.GetNewFireBomb(s.x, s.y, pos, g.colour);
				s.SetScore(ScoreConstant.FireBornScore, 1);
			}
		}
		amountScore++;
		// The swapped cells count only for the first pass, so later passes in a chain use the
		// corner or the middle.
		lastA = lastB = null;
		return true;
	}

	/// <summary>
	/// Where the shape's bomb is born: the swapped cell, else the corner, else the middle; always a
	/// plain chip's cell, as a bomb in the shape goes off. Null when the shape makes no bomb.
	/// </summary>
	Slot BombCell (Group g) {
		// A straight line of three makes no bomb.
		if (g.longest < 4 && !(g.h && g.v)) return null;
		foreach (Slot s in new Slot[] { lastA, lastB, g.cross, g.cells[g.cells.Count / 2] })
			if (s && g.cells.Contains(s) && ColourChip(s.GetChip())) return s;
		// Falls back to the first plain chip in the shape, or returns null when there is none.
		return g.cells.Find(s => ColourChip(s.GetChip()));
	}

	/// <summary>
	/// Enemy, block, ice and web at the cell are hit even when no chip is there.
	/// </summary>
	void Crush (Slot s) {
		int x = s.x, y = s.y;
		Chip c = s.GetChip();
		FieldAssistant.main.EnemyCrush(x, y, true);
		FieldAssistant.main.BlockCrush(x, y, true);
		FieldAssistant.main.IceCrush(x, y);
		FieldAssistant.main.WebCrush(x, y);
		if (c) c.DestroyChip();
	}
	#endregion

	#region Swaps
	bool Swappable (Slot s) {
		if (!s || s.y >= FieldAssistant.height || !s.gravity || s.GetIce() || s.GetGhost()) return false;
		Chip c = s.GetChip();
		if (!c || c.destroing || c.eated || c.move || c.GetComponent<BombMixEffect>()) return false;
		// Enemies can be swapped only while AnimationAssistant.main.m_enemy is set.
		return c.chipType != "Bat" && (c.chipType != "Enemy" || AnimationAssistant.main.m_enemy);
	}

	/// <summary>
	/// Needs direct neighbours, every busy counter at zero, and wait cleared by CheckEnd.
	/// </summary>
	public bool CanSwap (Slot a, Slot b) {
		return a && b && isPlaying && !wait && !ControlAssistant.main.endGame && CanIAnimate()
			&& Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) == 1 && Swappable(a) && Swappable(b);
	}

	/// <summary>
	/// 0 the swap makes nothing and goes back, 1 it makes a line, 2 two specials mix, 3 a book
	/// takes a colour.
	/// </summary>
	public int SwapKind (Slot a, Slot b) {
		return SwapKind(a, b, Grid(false));
	}

	int SwapKind (Slot a, Slot b, int[,] g) {
		Chip ca = a.GetChip(), cb = b.GetChip();
		// Two bombs count as a mix (2) before the book check, so a book next to a bomb mixes
		// instead of taking a colour.
		if (Special(ca) && Special(cb)) return 2;
		if ((ca.chipType == "BookBomb" && ColourChip(cb)) || (cb.chipType == "BookBomb" && ColourChip(ca))) return 3;
		// The grid is swapped in place and then restored, so HasMove and Shuffle can reuse one
		// grid for many tests.
		int t = g[a.x, a.y];
		g[a.x, a.y] = g[b.x, b.y];
		g[b.x, b.y] = t;
		bool line = LineAt(g, a.x, a.y) || LineAt(g, b.x, b.y);
		g[b.x, b.y] = g[a.x, a.y];
		g[a.x, a.y] = t;
		return line ? 1 : 0;
	}

	bool HasMove (int[,] g) {
		foreach (Slot s in FieldAssistant.main.slots.Values) {
			if (!Swappable(s)) continue;
			// Checking only the x + 1 and y + 1 neighbours covers every adjacent pair exactly
			// once.
			foreach (Slot n in new Slot[] { FieldAssistant.main.GetSlot(s.x + 1, s.y), FieldAssistant.main.GetSlot(s.x, s.y + 1) })
				if (Swappable(n) && SwapKind(s, n, g) > 0) return true;
		}
		return false;
	}

	/// <summary>
	/// AnimationAssistant's swap of a and b went through: it counts as a move.
	/// </summary>
	public void OnSwap (Slot a, Slot b, int kind) {
		turn = 1;
		shuffles = 0;
		dirty = wait = true;
		eventCount++;
		amountScore = 1;
		lastA = a;
		lastB = b;
		Ghost.Active = false;
		movesCount--;
		if (blastMoves > 0) blastMoves--;
		NotificationCenter.DefaultCenter.PostNotification(this, "updateMove");
		// ca is read from b and cb from a.
		Chip ca = b.GetChip(), cb = a.GetChip();
		if (kind == 2) {
			string effect;
			if (!mixes.TryGetValue(new BombPair(ca.chipType, cb.chipType), out effect)) return;
			// When ca is a book, the colour comes from the other bomb.
			int id = ca.chipType == "BookBomb" ? cb.id : ca.id;
			// The two specials are used up; the effect takes their place.
			foreach (Chip c in new Chip[] { ca, cb }) {
				c.ParentRemove();
				Destroy(c.gameObject);
			}
			// The mix effect is spawned at b's cell.
			FieldAssistant.main.GetNewMixEffect(effect, b.x, b.y, a, id);
		} else if (kind == 3) {
			if (ca.chipType == "BookBomb") ca.DestroyBookType(cb.id);
			else cb.DestroyBookType(ca.id);
		}
	}

	IEnumerator Shuffle () {
		shuffling = true;
		UIServer.main.ShowShuffle();
		yield return new WaitForSeconds(1f);
		List<Slot> cells = new List<Slot>();
		List<Chip> chips = new List<Chip>();
		foreach (Slot s in FieldAssistant.main.slots.Values) {
			// Only plain colour chips on swappable cells change places; bombs and cells under ice
			// or ghosts stay where they are.
			if (Swappable(s) && ColourChip(s.GetChip())) {
				cells.Add(s);
				chips.Add(s.GetChip());
			}
		}
		int[,] g = Grid(false);
		// Tries up to 100 Fisher–Yates shuffles on the grid copy and stops at the first order with
		// no ready line and at least one move. After 100 tries, the last order is used anyway.
		for (int t = 0; t < 100; t++) {
			for (int i = chips.Count - 1; i > 0; i--) {
				int j = Random.Range(0, i + 1);
				Chip c = chips[i];
				chips[i] = chips[j];
				chips[j] = c;
			}
			for (int i = 0; i < cells.Count; i++) g[cells[i].x, cells[i].y] = chips[i].id;
			if (FindGroups(g).Count == 0 && HasMove(g)) break;
		}
		// The chips are moved only after the order is chosen.
		for (int i = 0; i < cells.Count; i++) cells[i].SetChip(chips[i]);
		yield return new WaitForSeconds(0.5f);
		UIServer.main.HideShuffle();
		shuffling = false;
		dirty = true;
	}
	#endregion

	#region Counters
	public bool CanIWait () {
		return gravity <= 0;
	}

	public bool CanIMatch () {
		return gravity <= 0 && animate <= 0;
	}

	public bool CanIAnimate () {
		return CanIMatch() && matching <= 0;
	}

	/// <summary>
	/// The first call returns 1, and each later call returns one more.
	/// </summary>
	public int GetMovementID () {
		return ++movementID;
	}

	public void ShowEmotional (string text) {
		GameObject obj = ContainAssistant.main.GetItem("Score");
		obj.transform.position = Vector3.zero;
		TMPro.TextMeshPro label = obj.GetComponentInChildren<TMPro.TextMeshPro>();
		if (label) label.text = text;
		Destroy(obj, 2f);
	}
	#endregion

	#region Win and lose
	IEnumerator Win () {
		finished = true;
		Stop();
		LevelProfile p = Profile;
		// Stars count a score strictly above each threshold: with 2000 and 3000, a score of 2000
		// gives one star and 2001 gives two.
		int stars = 1 + (score > p.secondStarScore ? 1 : 0) + (score > p.thirdStarScore ? 1 : 0);
		FieldLevel.main.CompleteLevel(new LevelObj(p.level, stars, score));
		FieldAchievement.main.UpdateLevel(p.level);
		FieldAchievement.main.UpdateGreateScore(score);
		FieldData.main.SaveGameData();
		yield return new WaitForSeconds(1f);
		// A result of -1 means there is no reward. With a reward, ShowReward is shown first and
		// the win popup after it.
		int reward = FieldData.main.enableReward();
		if (reward != -1 && showReward) showReward.SetActiveAlongTime(reward, reward, 1);
		else ShowWinWithoutReward();
	}

	public void ShowWinWithoutReward () {
		// winShown makes sure the win popup opens only once.
		if (winShown) return;
		winShown = true;
		UIServer.main.ShowWinPopup();
	}

	public void AddBoosterByReward (int id, int number) {
		if (id < 0 || number <= 0) return;
		// Spins are added as a new total, the current spin count plus number.
		if (id == ConstantObj.LuckyWheel) FieldData.main.AddSpin(FieldData.main.spin + number);
		else FieldData.main.AddBooster(new BoosterObj(id, number));
		FieldData.main.RemoveReward(id);
	}

	/// <summary>
	/// Out of moves or time: the offer to use extra moves (or hourglasses) before the lose popup.
	/// </summary>
	void OutOfSteps () {
		// waitingExtra holds Settled so that the limit is not checked again while the offer is
		// open.
		waitingExtra = true;
		Stop();
		AudioAssistant.Shot("open_popup");
		UIServer.main.ShowUniquePage(Timed ? "UseExtraTimePopup" : "UseExtraMovePopup");
	}

	public void UseExtraMove (BoosterObj booster) {
		// A negative result from DecreaseBooster means nothing was used, and nothing is added.
		if (FieldData.main.DecreaseBooster(booster) < 0) return;
		FieldData.main.SaveGameData();
		AddExtraMovesAds(booster.number);
	}

	public void UseExtraTime (BoosterObj booster) {
		if (FieldData.main.DecreaseBooster(booster) < 0) return;
		FieldData.main.SaveGameData();
		AddExtraTimesAds(booster.number);
	}

	/// <summary>
	/// Extra moves bought in the shop go on the board at once while the offer is open.
	/// </summary>
	public void AddExtraMoves (BoosterObj booster) {
		if (waitingExtra && !Timed) UseExtraMove(booster);
	}

	public void AddExtraTime (BoosterObj booster) {
		if (waitingExtra && Timed) UseExtraTime(booster);
	}

	public void AddExtraMovesAds (int moves) {
		if (finished) return;
		// A negative count is raised to 0 first, so -1 moves plus 5 gives 5.
		movesCount = Mathf.Max(movesCount, 0) + moves;
		NotificationCenter.DefaultCenter.PostNotification(this, "updateMove");
		UIServer.main.HideAll();
		Resume();
	}

	public void AddExtraTimesAds (int time) {
		if (finished) return;
		timeLeft = Mathf.Max(timeLeft, 0) + time;
		NotificationCenter.DefaultCenter.PostNotification(this, "updateByBooster");
		UIServer.main.HideAll();
		Resume();
	}

	public void CloseExtra () {
		UIServer.main.HideAll();
		// EAT_5_SNAILS opens the lose popup without a target; every other goal passes its own.
		if (Profile.target == FieldTarget.EAT_5_SNAILS) ShowLosePopup();
		else ShowLosePopup(Profile.target);
	}

	public void ShowLosePopup () {
		if (!Lose()) return;
		UIServer.main.ShowLosePopup();
		AddIAPUntities();
	}

	public void ShowLosePopup (FieldTarget target) {
		if (!Lose()) return;
		UIServer.main.ShowLosePopup(target);
		AddIAPUntities();
	}

	bool Lose () {
		// Returns false once the level is finished, so a life is taken only once per session.
		if (finished) return false;
		finished = reallyFinish = true;
		waitingExtra = blasted = false;
		Stop();
		FieldData.main.SubtractLive();
		return true;
	}

	/// <summary>
	/// A lost or abandoned level counts toward the pack offers of the lose popup (IAPSpecialOne).
	/// </summary>
	public void AddIAPUntities () {
		// iapCounted limits the offer counting to once per session.
		if (iapCounted) return;
		iapCounted = true;
		// number falls below 1 only after an offer popup sets it to -1; from there it climbs to 0
		// with loop set.
		if (IAPSpecialOne.number < 1) IAPSpecialOne.loop = true;
		IAPSpecialOne.number++;
		IAPSpecialOne.times++;
		IAPSpecialOne.levelLose = Profile.level;
	}

	/// <summary>
	/// The trap's count of moves starts again; after a paid reset play goes on.
	/// </summary>
	public void ResetBlastTimer () {
		// Levels without the trap keep blastMoves at -1.
		if (blastMoves >= 0) blastMoves = FieldAssistant.main.levelInfo.max;
		if (blasted && !finished) Resume();
	}

	public void Continue () {
		UIServer.main.HideAll();
	}

	/// <summary>
	/// Home during play: the warning that leaving loses the level.
	/// </summary>
	public void QuitImmediately () {
		// No warning is shown once the game has ended.
		if (ControlAssistant.main.endGame) return;
		UIServer.main.ShowWarningPopup();
	}

	public void ShowAdvertise () {
		if (Timed) UIServer.main.ShowVideoTimePopup();
		else UIServer.main.ShowVideoMovePopup();
	}
	#endregion
}

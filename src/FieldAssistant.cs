using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds the level's board and answers for its cells. Slots are children of this object, one world
/// unit apart, centred on it; row 0 is the bottom, the level file's first row the top (height - 1),
/// and rows height .. height + subY - 1 above hold the chips that fall in.
/// </summary>
public class FieldAssistant : MonoBehaviour {

	public static FieldAssistant main;
	public static int height = 9;

	public Field field;
	public LevelInfo levelInfo;
	public Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

	static readonly Side[] straight = { Side.Top, Side.Bottom, Side.Right, Side.Left };

	void Awake () {
		main = this;
	}

	#region Build
	static int At (int[] a, int i) { return a != null && i < a.Length ? a[i] : 0; }
	static bool At (bool[] a, int i) { return a != null && i < a.Length && a[i]; }

	/// <summary>
	/// Makes the Field of DataAssistant.main.levelProfile (the file's first row becomes the top row)
	/// and a copy of its LevelInfo, then the slots and everything on them.
	/// </summary>
	public void CreateField () {
		LevelProfile profile = DataAssistant.main.levelProfile;
		levelInfo = DataAssistant.main.levelInfo != null ? DataAssistant.main.levelInfo.getClone() : new LevelInfo();
		int w = profile.width, h = profile.height;
		field = new Field(w, h);
		height = h;
		field.chipCount = profile.chipCount;
		for (int i = 0; i < w * h; i++) {
			int x = i % w, y = h - 1 - i / w;
			field.slots[x, y] = At(profile.slot, i);
			field.blocks[x, y] = At(profile.block, i);
			field.web[x, y] = At(profile.web, i);
			field.ice[x, y] = At(profile.Ices, i);
			field.bat[x, y] = At(profile.bat, i);
			field.enemy[x, y] = At(profile.enemy, i);
			field.fixedBottle[x, y] = At(profile.fixedBottle, i);
			field.powerUps[x, y] = At(profile.powerup, i);
			field.ghost[x, y] = levelInfo.ghost.Contains(i) && field.slots[x, y] == 0;
			if (profile.isTutorial && At(profile.chip, i) > 0) field.chips[x, y] = At(profile.chip, i) + 1;
		}
		for (int x = 0; x < w; x++) field.bottles[x] = At(profile.bottle, x);
		field.FirstChipGeneration();

		foreach (Slot s in slots.Values) if (s) Destroy(s.gameObject);
		slots.Clear();
		SlotGravity.Clear();
		Ghost.Active = false;
		Bat.isActive = false;
		int top = h + field.subY;
		for (int x = 0; x < w; x++) {
			for (int y = 0; y < top; y++) {
				if (y < h && field.slots[x, y] != 0) continue;
				GameObject go = new GameObject("Slot_" + x + "x" + y);
				go.transform.SetParent(transform, false);
				go.transform.localPosition = new Vector3(x - (w - 1) / 2f, y - (h - 1) / 2f, 0);
				go.AddComponent<SpriteRenderer>();
				if (y < h) go.AddComponent<BoxCollider2D>();
				Slot s = go.AddComponent<Slot>();
				s.x = x;
				s.y = y;
				s.slotForChip = go.AddComponent<SlotForChip>();
				s.slotForChip.slot = s;
				s.slotGravity = go.AddComponent<SlotGravity>();
				s.slotGravity.slot = s;
				slots.Add(go.name, s);
			}
		}
		foreach (Slot s in slots.Values) {
			s.nearSlot[(int)Side.Top] = Column(s.x, s.y, 1);
			s.nearSlot[(int)Side.Bottom] = Column(s.x, s.y, -1);
			s.nearSlot[(int)Side.Right] = GetSlot(s.x + 1, s.y);
			s.nearSlot[(int)Side.Left] = GetSlot(s.x - 1, s.y);
			s.nearSlot[(int)Side.TopLeft] = GetSlot(s.x - 1, s.y + 1);
			s.nearSlot[(int)Side.TopRight] = GetSlot(s.x + 1, s.y + 1);
			s.nearSlot[(int)Side.BottomRight] = GetSlot(s.x + 1, s.y - 1);
			s.nearSlot[(int)Side.BottomLeft] = GetSlot(s.x - 1, s.y - 1);
		}
		for (int x = 0; x < w; x++) {
			int bottleY = field.bottles[x] > 0 ? (field.chips[x, h - 1] >= 0 ? h - 1 : h) : -1;
			for (int y = 0; y < top; y++) {
				Slot s = GetSlot(x, y);
				if (!s) continue;
				Vector3 pos = s.transform.position;
				if (y == bottleY) {
					Chip b = Spawn("Bottle", s, pos);
					if (y >= h) b.GetComponent<Bottle>().InitializeBottle();
				} else if (y < h && field.blocks[x, y] > 0) {
					NewBlock(s, field.blocks[x, y]);
				} else if (y < h && field.enemy[x, y] > 0) {
					int code = field.enemy[x, y];
					if (GetNewEnemy(code, x, y, pos)) CountEnemy(code);
				} else if (y < h && field.bat[x, y]) {
					Chip c = Spawn("Bat", s, pos);
					Bat bat = c.GetComponent<Bat>();
					bat.slot = s;
					s.gravity = false;
					bat.Initialize();
				} else if (y < h && field.fixedBottle[x, y]) {
					Spawn("Bottle", s, pos);
				} else if (field.chips[x, y] >= 0) {
					int id = field.chips[x, y];
					int power = y < h ? field.powerUps[x, y] : 0;
					int colour = power > 0 && At(profile.chip, (h - 1 - y) * w + x) > 0 ? At(profile.chip, (h - 1 - y) * w + x) : id;
					if (power == 1) GetNewFireBomb(x, y, pos, colour);
					else if (power == 2) GetNewCrystalBomb(x, y, pos, colour);
					else if (power == 3) GetNewBookBomb(x, y, pos);
					else GetNewSimpleChip(x, y, pos, id);
				}
				if (y >= h) continue;
				if (field.ice[x, y] > 0) GetNewIce(x, y, field.ice[x, y]);
				if (field.web[x, y] > 0) NewWeb(s, field.web[x, y]);
				if (field.ghost[x, y]) {
					Ghost g = GetNewGhost(x, y, pos);
					g.slot = s;
					s.SetGhost(g);
					g.transform.SetParent(s.transform, true);
					g.Initialize();
					if (s.GetChip()) s.GetChip().ChipHide();
				}
			}
		}
		SlotGravity.Reshading();
	}

	Slot Column (int x, int y, int dir) {
		for (int yy = y + dir; yy >= 0 && yy < field.height + field.subY; yy += dir) {
			Slot s = GetSlot(x, yy);
			if (s) return s;
			if (field.GetSlot(x, yy) != 2) return null;
		}
		return null;
	}

	void CountEnemy (int code) {
		switch (code) {
		case 1: field.spiderNumber++; break;
		case 2: field.frogNumber++; break;
		case 3: field.penguineNumber++; break;
		case 4: field.tombNumber++; break;
		case 6: field.narrowNumber++; break;
		}
	}

	static int EnemyCode (Pet p) {
		if (p is Spider) return 1;
		if (p is Frog) return 2;
		if (p is Penguine) return 3;
		if (p is Tomb) return 4;
		if (p is Egg) return 5;
		if (p is Narrow) return 6;
		return 0;
	}

	Chip Spawn (string key, Slot s, Vector3 position) {
		Chip c = ContainAssistant.main.GetItem<Chip>(key, position);
		if (s) s.SetChip(c);
		return c;
	}

	/// <summary>
	/// A layer (ice, web, block) from ContainAssistant, laid on slot s.
	/// </summary>
	T Layer<T> (string key, Slot s) where T : Component {
		T t = ContainAssistant.main.GetItem<T>(key, s.transform.position);
		t.transform.SetParent(s.transform, true);
		return t;
	}

	/// <summary>
	/// A chip of colour id from one of ContainAssistant's colour arrays.
	/// </summary>
	Chip Coloured (GameObject[] list, int x, int y, Vector3 position, int id) {
		GameObject prefab = list[((id % list.Length) + list.Length) % list.Length];
		foreach (GameObject g in list) if (g && g.GetComponent<Chip>().id == id) prefab = g;
		Chip c = Spawn(prefab.name, GetSlot(x, y), position);
		c.id = id;
		c.itemType = (ItemType)id;
		return c;
	}
	#endregion

	#region New pieces
	public Chip GetNewSimpleChip (int x, int y, Vector3 position, int id) {
		return Coloured(ContainAssistant.main.chipSimplePref, x, y, position, id);
	}

	public Chip GetNewFireBomb (int x, int y, Vector3 position, int id) {
		return Coloured(ContainAssistant.main.fireBombPref, x, y, position, id);
	}

	public Chip GetNewCrystalBomb (int x, int y, Vector3 position, int id) {
		return Coloured(ContainAssistant.main.crystalBombPref, x, y, position, id);
	}

	/// <summary>
	/// A book has no colour: its id is -1.
	/// </summary>
	public Chip GetNewBookBomb (int x, int y, Vector3 position) {
		Chip c = Spawn(ContainAssistant.main.bookBombPref.name, GetSlot(x, y), position);
		c.id = -1;
		return c;
	}

	/// <summary>
	/// The chip at (x, y) becomes a bomb of that kind, keeping its colour.
	/// </summary>
	public Chip AddPowerup (int x, int y, Powerup powerup) {
		Slot s = GetSlot(x, y);
		if (!s) return null;
		Chip old = s.GetChip();
		if (powerup == Powerup.None && old) return old;
		int id = old && old.id >= 0 ? old.id : Random.Range(0, field.chipCount);
		if (old) {
			old.ParentRemove();
			Destroy(old.gameObject);
		}
		Vector3 pos = s.transform.position;
		switch (powerup) {
		case Powerup.Fire: return GetNewFireBomb(x, y, pos, id);
		case Powerup.Crystal: return GetNewCrystalBomb(x, y, pos, id);
		case Powerup.Book: return GetNewBookBomb(x, y, pos);
		}
		return GetNewSimpleChip(x, y, pos, id);
	}

	/// <summary>
	/// An enemy by its level code (1 spider, 2 frog, 3 penguin, 4 tomb, 5 egg, 6 narrow) into slot
	/// (x, y), with the level's age for its kind.
	/// </summary>
	public Chip GetNewEnemy (int code, int x, int y, Vector3 position) {
		Slot s = GetSlot(x, y);
		GameObject prefab = null;
		foreach (GameObject g in ContainAssistant.main.enemyPref) {
			Pet p = g ? g.GetComponent<Pet>() : null;
			if (p && EnemyCode(p) == code) {
				prefab = g;
				break;
			}
		}
		if (!s || !prefab) return null;
		Chip c = Spawn(prefab.name, s, position);
		Pet pet = c.GetComponent<Pet>();
		LevelProfile lp = DataAssistant.main.levelProfile;
		int age = code == 1 ? lp.spiderAge : code == 2 ? lp.frogAge : code == 3 ? lp.penguineAge : code == 4 ? lp.tombAge : code == 6 ? lp.narrowAge : 0;
		if (age > 0) pet.age = age;
		StaticEnemy st = pet as StaticEnemy;
		if (st) st.slot = s;
		if (pet is Tomb) ((Tomb)pet).Initialize();
		if (pet is Egg) ((Egg)pet).Initialize(levelInfo.eggturn > 0 ? levelInfo.eggturn : 5);
		if (y < field.height) field.enemy[x, y] = code;
		return c;
	}

	public void GetNewSpider (int x, int y, Vector3 position) {
		if (GetNewEnemy(1, x, y, position)) CountEnemy(1);
	}

	public void GetNewFrog (int x, int y, Vector3 position) {
		if (GetNewEnemy(2, x, y, position)) CountEnemy(2);
	}

	public void GetNewPenguine (int x, int y, Vector3 position) {
		if (GetNewEnemy(3, x, y, position)) CountEnemy(3);
	}

	/// <summary>
	/// A ghost at position, meant for cell (x, y); the caller links it to the slot.
	/// </summary>
	public Ghost GetNewGhost (int x, int y, Vector3 position) {
		if (x >= 0 && x < field.width && y >= 0 && y < field.height) field.ghost[x, y] = true;
		return ContainAssistant.main.GetItem<Ghost>("Ghost", position);
	}

	public Ice GetNewIce (int x, int y, int level) {
		Slot s = GetSlot(x, y);
		Ice ice = Layer<Ice>("Ice", s);
		ice.slot = s;
		ice.level = level;
		s.SetIce(ice);
		field.ice[x, y] = level;
		ice.Initialize();
		return ice;
	}

	void NewWeb (Slot s, int level) {
		Web web = Layer<Web>("Web", s);
		web.name = "Web_" + s.x + "x" + s.y;
		web.slot = s;
		web.level = level;
		s.SetWeb(web);
		web.SetGravity();
	}

	void NewBlock (Slot s, int level) {
		Block block = Layer<Block>("Block", s);
		block.slot = s;
		block.level = level;
		s.SetBlock(block);
		block.Initialize();
	}

	/// <summary>
	/// The effect of two swapped specials, by class name (e.g. "FireFireMixEffect"), put in slot
	/// (x, y); both slots hold still until the effect gives them back.
	/// </summary>
	public BombMixEffect GetNewMixEffect (string effect, int x, int y, Slot side, int id) {
		Slot s = GetSlot(x, y);
		BombMixEffect mix = Spawn(effect, s, s.transform.position).GetComponent<BombMixEffect>();
		mix.sideSlot = side;
		mix.id = id;
		s.gravity = false;
		if (side) side.gravity = false;
		return mix;
	}
	#endregion

	#region Lookups and crushes
	public Slot GetSlot (int x, int y) {
		Slot s;
		return slots.TryGetValue("Slot_" + x + "x" + y, out s) ? s : null;
	}

	/// <summary>
	/// Hits the block at (x, y); with radius, also the blocks beside it.
	/// </summary>
	public void BlockCrush (int x, int y, bool radius) {
		Slot s = GetSlot(x, y);
		HitBlock(s);
		if (radius && s) foreach (Side side in straight) HitBlock(s[side]);
	}

	void HitBlock (Slot s) {
		if (s && s.GetBlock()) s.GetBlock().BlockCrush();
	}

	/// <summary>
	/// Hits the enemy at (x, y); with radius, also the enemies beside it.
	/// </summary>
	public void EnemyCrush (int x, int y, bool radius) {
		Slot s = GetSlot(x, y);
		HitEnemy(s);
		if (radius && s) foreach (Side side in straight) HitEnemy(s[side]);
	}

	void HitEnemy (Slot s) {
		if (!s || s.y >= field.height) return;
		Chip c = s.GetChip();
		if (!c || c.chipType != "Enemy") return;
		Pet pet = c.GetComponent<Pet>();
		if (pet) pet.DestroyEnemyFunction();
	}

	public void IceCrush (int x, int y) {
		Slot s = GetSlot(x, y);
		if (!s || !s.GetIce()) return;
		Ice ice = s.GetIce();
		ice.IceCrush();
		if (ice.level <= 0) s.SetIce(null);
		else StartCoroutine(Refreeze(ice));
	}

	/// <summary>
	/// An Ice takes one hit only, so thick ice that survives a hit is laid again, one level thinner,
	/// once the hit's event is over.
	/// </summary>
	IEnumerator Refreeze (Ice ice) {
		yield return new WaitForSeconds(0.2f);
		if (!ice || ice.slot.GetIce() != ice) yield break;
		Slot s = ice.slot;
		int level = ice.level;
		s.SetIce(null);
		Destroy(ice.gameObject);
		GetNewIce(s.x, s.y, level);
	}

	/// <summary>
	/// Takes a layer off the web at (x, y) and loosens full webs beside it.
	/// </summary>
	public void WebCrush (int x, int y) {
		WebCrushOne(x, y);
		Slot s = GetSlot(x, y);
		if (!s) return;
		foreach (Side side in straight) {
			Slot n = s[side];
			if (n && n.GetWeb() && !n.GetGhost()) n.GetWeb().WebRelease();
		}
	}

	/// <summary>
	/// Takes a layer off the web at (x, y) only.
	/// </summary>
	public void WebCrushOne (int x, int y) {
		Slot s = GetSlot(x, y);
		if (!s || !s.GetWeb()) return;
		s.GetWeb().WebCrush();
		if (s.GetWeb().level <= 0) s.SetWeb(null);
	}

	public void GhostCrush (int x, int y) {
		Slot s = GetSlot(x, y);
		if (s && s.GetGhost()) s.GetGhost().GhostCrush();
	}

	/// <summary>
	/// A collection item is taken off the goal and flies from the board to the goal counter.
	/// </summary>
	public void KillAnItem (ItemType type, GameObject item, int direction) {
		levelInfo.KillAnItem(type);
		GameObject goal = GameObject.Find(FieldTarget.Collection.ToString());
		Vector3 end = goal ? goal.transform.position : new Vector3(3f * direction, field.height, 0);
		item.GetComponent<HermitUtils>().StartThrow(item.transform.position, end, type, direction);
	}

	/// <summary>
	/// A cleared goal piece (ice, web, bottle, enemy) leaves the board and flies to the goal counter.
	/// </summary>
	public void PresentDetailMatch (GameObject go, FieldTarget target, float scale) {
		go.transform.SetParent(null, true);
		go.transform.localScale = new Vector3(scale, scale, 1);
		GameObject goal = GameObject.Find(target.ToString());
		Vector3 end = goal ? goal.transform.position : go.transform.position + new Vector3(0, field.height, 0);
		iTween.MoveTo(go, iTween.Hash("position", end, "time", 0.5f, "easetype", iTween.EaseType.easeInOutCubic));
		Destroy(go, 0.6f);
	}

	/// <summary>
	/// After a big effect, every slot holds still again only where something still freezes it.
	/// </summary>
	public void ResetMatching () {
		List<Slot> held = new List<Slot>();
		foreach (BombMixEffect mix in FindObjectsOfType<BombMixEffect>()) {
			if (mix.GetChip() && mix.GetChip().parentSlot) held.Add(mix.GetChip().parentSlot.slot);
			if (mix.sideSlot) held.Add(mix.sideSlot);
		}
		foreach (Slot s in slots.Values) {
			if (held.Contains(s)) continue;
			Chip c = s.GetChip();
			s.gravity = !(s.GetBlock() || s.GetIce() || (s.GetWeb() && s.GetWeb().level >= 3) || (c && (c.chipType == "Bat" || c.GetComponent<Tomb>())));
		}
		SlotGravity.Reshading();
	}

	// The board shows no hints, so there is none to restart.
	public void ResetHint () {
	}

	#endregion

	/// <summary>
	/// Shortest walk over chips for an enemy, cells coded x * 9 + y: the first cell to step to from
	/// source toward destination, or -1.
	/// </summary>
	public int DijkstraNew (int source, int destination) {
		Slot from = GetSlot(source / 9, source % 9), to = GetSlot(destination / 9, destination % 9);
		if (!from || !to || from == to) return -1;
		Dictionary<Slot, int> dist = new Dictionary<Slot, int>();
		Queue<Slot> queue = new Queue<Slot>();
		dist[to] = 0;
		queue.Enqueue(to);
		while (queue.Count > 0) {
			Slot s = queue.Dequeue();
			foreach (Side side in straight) {
				Slot n = s[side];
				if (!n || dist.ContainsKey(n)) continue;
				if (n != from && !Walkable(n)) continue;
				dist[n] = dist[s] + 1;
				if (n != from) queue.Enqueue(n);
			}
		}
		if (!dist.ContainsKey(from)) return -1;
		Slot best = null;
		foreach (Side side in straight) {
			Slot n = from[side];
			if (n && dist.ContainsKey(n) && n != from && (!best || dist[n] < dist[best])) best = n;
		}
		return best ? best.x * 9 + best.y : -1;
	}

	bool Walkable (Slot s) {
		Chip c = s.GetChip();
		return s.y < field.height && s.gravity && !s.GetGhost() && !s.GetIce() && c && c.CanMove();
	}

	#region Colliders and camera
	public void DisableSlotCollider () {
		SetSlotCollider(false);
	}

	public void EnableSlotCollider () {
		SetSlotCollider(true);
	}

	void SetSlotCollider (bool on) {
		foreach (Slot s in slots.Values) {
			BoxCollider2D box = s ? s.GetComponent<BoxCollider2D>() : null;
			if (box) box.enabled = on;
		}
	}

	/// <summary>
	/// A result popup covers the board: the board takes no more taps.
	/// </summary>
	public void ChangeCamera () {
		DisableSlotCollider();
	}
	#endregion
}

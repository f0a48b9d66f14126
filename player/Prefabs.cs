using System;
using Spine.Unity;
using UnityEngine;
using static UIServerBuilder;

/// <summary>
/// The prefabs of ContainAssistant (what the project's prefab files hold): built under an inactive
/// root, so they never wake, and copied by Instantiate. Names are unique across the arrays, as
/// ContainAssistant's name table needs.
/// </summary>
public static class Prefabs
{
	static readonly string[] colours = { "Red", "Green", "Blue", "Yellow", "Purple", "Gray" };

	/// <summary>Builds every prefab and sets ContainAssistant's arrays.</summary>
	public static void Fill(ContainAssistant contain)
	{
		GameObject rootObject = new GameObject("Prefabs");
		rootObject.SetActive(false);
		Transform root = rootObject.transform;

		contain.chipSimplePref = new GameObject[6];
		contain.fireBombPref = new GameObject[6];
		contain.crystalBombPref = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			contain.chipSimplePref[i] = Piece(root, colours[i] + "Chip", i, "SimpleChip", typeof(SimpleChip));
			contain.fireBombPref[i] = Piece(root, colours[i] + "FireBomb", i, "FireBomb", typeof(FireBomb));
			GameObject crystal = Piece(root, colours[i] + "CrystalBomb", i, "CrystalBomb", typeof(CrystalBomb), typeof(ParticleControl));
			Scenes.Make("Particle", crystal.transform, typeof(ParticleSystem));
			contain.crystalBombPref[i] = crystal;
		}
		contain.bookBombPref = Piece(root, "BookBomb", -1, "BookBomb", typeof(BookBomb));
		contain.bookBombPref.GetComponent<Chip>().itemType = ItemType.Book;

		contain.enemyPref = new GameObject[] {
			Enemy(root, "Spider", typeof(Spider)), Enemy(root, "Frog", typeof(Frog)), Enemy(root, "Penguine", typeof(Penguine)),
			Enemy(root, "Tomb", typeof(Tomb)), Enemy(root, "Egg", typeof(Egg)), Enemy(root, "Narrow", typeof(Narrow))
		};
		contain.enemyPref[4].GetComponent<Egg>().broken_sprite = Arts("egg_broken", Seq(2));

		contain.items = new GameObject[] { Block(root), Ice(root), Web(root), Ghost(root), Bat(root), Bottle(root) };

		contain.effects = new GameObject[] {
			Effect(root, "IceCrush"), Effect(root, "WebCrush"), Effect(root, "StarCrush"), Effect(root, "SimpleBombCrush"),
			Effect(root, "EggCrush"), Effect(root, "CrystalBump"), Effect(root, "BlackHole")
		};
		GameObject score = Scenes.Make("Score", root);
		Scenes.Make("Text", score.transform, typeof(TMPro.TextMeshPro));
		contain.EffectPref = new GameObject[] { Scenes.Make("item", root, typeof(SpriteRenderer), typeof(HermitUtils)), score };

		GameObject crystalCrystal = Mix(root, typeof(CrystalCrystalMixEffect));
		CrystalCrystalMixEffect cc = crystalCrystal.GetComponent<CrystalCrystalMixEffect>();
		cc.core = Scenes.Make("Core", crystalCrystal.transform, typeof(SpriteRenderer));
		cc.coreVer = Scenes.Make("CoreVer", crystalCrystal.transform, typeof(SpriteRenderer));
		GameObject fireBook = Mix(root, typeof(FireBookMixEffect));
		fireBook.GetComponent<FireBookMixEffect>().targetBomb = Powerup.Fire;
		GameObject crystalBook = Mix(root, typeof(CrystalBookMixEffect));
		crystalBook.GetComponent<CrystalBookMixEffect>().targetBomb = Powerup.Crystal;
		GameObject bookBook = Mix(root, typeof(BookBookMixEffect));
		bookBook.GetComponent<BookBookMixEffect>().targetBomb = Powerup.Book;
		GameObject colour = Mix(root, typeof(ColorMixEffect));
		colour.GetComponent<ColorMixEffect>().targetBomb = Powerup.Fire;
		contain.mixEffectPref = new GameObject[] {
			Mix(root, typeof(FireFireMixEffect)), Mix(root, typeof(FireCrystalMixEffect)), fireBook,
			crystalCrystal, crystalBook, bookBook, colour
		};
	}

	/// <summary>
	/// A board piece: drawn above its slot with a collider of its own (the boosters and the swap
	/// take the chip under the pointer, its parent being the slot), a legacy Animation for its
	/// clips and a "Skeleton" child for the Spine animations Chip.PlayAnimation plays.
	/// </summary>
	static GameObject Piece(Transform root, string name, int id, string chipType, params Type[] scripts)
	{
		GameObject go = Scenes.Make(name, root, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animation), typeof(Chip));
		go.GetComponent<SpriteRenderer>().sortingOrder = 1;
		go.GetComponent<SpriteRenderer>().sprite = Art(name);
		Chip chip = go.GetComponent<Chip>();
		chip.id = id;
		chip.chipType = chipType;
		if (id >= 0) chip.itemType = (ItemType)id;
		foreach (Type t in scripts) go.AddComponent(t);
		Scenes.Make("Skeleton", go.transform, typeof(SkeletonAnimation));
		return go;
	}

	/// <summary>An enemy: its Spine figure is the chip's ticker, and a text shows its age.</summary>
	static GameObject Enemy(Transform root, string name, Type script)
	{
		GameObject go = Piece(root, name, -2, "Enemy", script);
		Chip chip = go.GetComponent<Chip>();
		chip.powerId = -1;
		chip.ticker = go.transform.Find("Skeleton").gameObject;
		Scenes.Make("Age", go.transform, typeof(TMPro.TextMeshPro));
		return go;
	}

	static GameObject Block(Transform root)
	{
		GameObject go = Scenes.Make("Block", root, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Block));
		go.GetComponent<SpriteRenderer>().sortingOrder = 1;
		go.GetComponent<Block>().sprites = Arts("block", Seq(3));
		return go;
	}

	static GameObject Ice(Transform root)
	{
		GameObject go = Scenes.Make("Ice", root, typeof(SpriteRenderer), typeof(Animation), typeof(Ice));
		go.GetComponent<Ice>().sprites = Arts("ice", Seq(3));
		return go;
	}

	static GameObject Web(Transform root)
	{
		GameObject go = Scenes.Make("Web", root, typeof(SpriteRenderer), typeof(Web));
		Web web = go.GetComponent<Web>();
		web.sprites = Arts("web", Seq(3));
		web.replaceSprite = Art("web_goal");
		return go;
	}

	static GameObject Ghost(Transform root)
	{
		GameObject go = Scenes.Make("Ghost", root, typeof(Ghost));
		Scenes.Make("Skeleton", go.transform, typeof(SkeletonAnimation), typeof(SpriteRenderer));
		return go;
	}

	/// <summary>
	/// The bat: tapping it (OnMouseDown on its collider) sends three birds, each along its path
	/// object's numbered waypoints; the bat adds the target cell as the last one.
	/// </summary>
	static GameObject Bat(Transform root)
	{
		GameObject go = Piece(root, "Bat", -6, "Bat", typeof(Bat));
		Bat bat = go.GetComponent<Bat>();
		Scenes.Make("Mesh", go.transform, typeof(MeshRenderer));
		bat.Item = Scenes.Make("Item", go.transform, typeof(SpriteRenderer));
		bat.childBat = new GameObject[3];
		bat.parent = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			GameObject path = Scenes.Make("Path" + (i + 1), go.transform);
			for (int p = 1; p <= 4; p++) {
				Transform point = Scenes.Make(p.ToString(), path.transform).transform;
				point.localPosition = new Vector3((i - 1) * p, p, 0);
			}
			GameObject bird = Scenes.Make("Bird" + (i + 1), go.transform, typeof(SkeletonAnimation), typeof(BirdFlyFollowPath));
			bird.GetComponent<BirdFlyFollowPath>().parent = path.transform;
			bird.SetActive(false);
			bat.parent[i] = path;
			bat.childBat[i] = bird;
		}
		return go;
	}

	static GameObject Bottle(Transform root)
	{
		GameObject go = Piece(root, "Bottle", -4, "Bottle", typeof(Bottle));
		go.GetComponent<Chip>().powerId = -1;
		return go;
	}

	/// <summary>A one-shot particle effect that removes itself when its particles are done.</summary>
	static GameObject Effect(Transform root, string name)
	{
		GameObject go = Scenes.Make(name, root, typeof(ParticleSystem), typeof(Renderer), typeof(ParticleEffect));
		go.GetComponent<ParticleSystem>().startLifetime = 0.5f;
		return go;
	}

	/// <summary>The effect of two swapped specials: a chip of its own that runs the effect.</summary>
	static GameObject Mix(Transform root, Type effect)
	{
		GameObject go = Scenes.Make(effect.Name, root, typeof(SpriteRenderer), typeof(Animation), typeof(ParticleControl), typeof(Chip));
		go.GetComponent<Chip>().id = -5;
		go.GetComponent<Chip>().chipType = "MixEffect";
		go.AddComponent(effect);
		Scenes.Make("Particle", go.transform, typeof(ParticleSystem));
		return go;
	}
}

using System.Text;
using UnityEngine;
using static UIServerBuilder;

/// <summary>
/// The level editor's scene ("MapEditor"): the camera, ContainItemMap with the editor's prefabs and
/// MapEditor, whose 9x9 cells (Item with a collider) it lays out under "Board" at Start.
/// </summary>
public static class EditorScene
{
	public static void Build()
	{
		Scenes.Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
		GameObject root = new GameObject("Prefabs");
		root.SetActive(false);
		ContainItemMap contain = Scenes.Make("ContainItemMap", null, typeof(ContainItemMap)).GetComponent<ContainItemMap>();
		GameObject slot = Piece(root, "Slot");
		slot.GetComponent<SpriteRenderer>().sprite = Art("normal");
		slot.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		slot.AddComponent<Item>();
		contain.items = new GameObject[] { slot, Piece(root, "Block"), Piece(root, "Web"), Piece(root, "Ice"), Piece(root, "Bat"),
			Piece(root, "Ghost"), Piece(root, "Blast"), Piece(root, "Fixed"), Piece(root, "Bottle") };
		contain.chipSimplePref = Piece(root, "SimpleChip");
		contain.bookBombPref = Piece(root, "BookBomb");
		contain.crystalBombPref = Piece(root, "CrystalBomb");
		contain.fireBombPref = Piece(root, "FireBomb");
		contain.enemyPref = Piece(root, "Enemy");

		MapEditor editor = Scenes.Make("MapEditor", null, typeof(MapEditor)).GetComponent<MapEditor>();
		editor.parentItems = Scenes.Make("Board", null).transform;
		editor.parentItems.position = new Vector3(-3.2f, 3.2f, 0);
		editor.sprites = new Sprite[] { Art("normal"), Art("block"), Art("through") };
		editor.chipSprites = Arts("chip", Seq(6));
		editor.fireSprites = Arts("fire", Seq(6));
		editor.crystalSprites = Arts("crystal", Seq(6));
		editor.blockSprites = Arts("block", Seq(3));
		editor.webSprites = Arts("web", Seq(3));
		editor.iceSprites = Arts("ice", Seq(3));
		editor.enemySprites = Arts("enemy", Seq(6));
	}

	static GameObject Piece(GameObject root, string name)
	{
		return Scenes.Make(name, root.transform, typeof(SpriteRenderer));
	}

	/// <summary>
	/// The editor's cell that plays as board cell x,y (y up): cells are named by their index in the
	/// level file, whose first row is the board's top row.
	/// </summary>
	public static GameObject Cell(int x, int y)
	{
		if (MapEditor.main == null || x < 0 || x >= MapEditor.MAX_WIDTH || y < 0 || y >= MapEditor.MAX_HEIGHT) return null;
		return GameObject.Find((MapEditor.MAX_WIDTH * (MapEditor.MAX_HEIGHT - 1 - y) + x).ToString());
	}

	/// <summary>The cells that are not a bare normal cell: x,y, the cell's sprite and what it holds.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		for (int y = MapEditor.MAX_HEIGHT - 1; y >= 0; y--) {
			for (int x = 0; x < MapEditor.MAX_WIDTH; x++) {
				GameObject cell = Cell(x, y);
				if (cell == null) continue;
				string items = "";
				for (int i = 0; i < cell.transform.childCount; i++) {
					SpriteRenderer r = cell.transform.GetChild(i).GetComponent<SpriteRenderer>();
					items += " " + cell.transform.GetChild(i).name + (r.sprite != null ? "(" + r.sprite.name + ")" : "");
				}
				string kind = cell.GetComponent<SpriteRenderer>().sprite.name;
				if (kind != "normal" || items != "") s.Append("  cell " + x + "," + y + ": " + kind + items + "\n");
			}
		}
		return s.ToString();
	}
}

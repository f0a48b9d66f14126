/*
 * Static table from chip colour id 0 to 6 to ten animation names, where a name's position picks
 * its clip role the same way for every colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class Preference : MonoBehaviour {

	/// <summary>
	/// Positions: 0 Medium, 1 simple bomb, 2 crystal, 3 book, 4 Flashing, 5 to 7 the hint clips of
	/// simple bomb, crystal and book, 8 crush, 9 bookopen; CrystalBomb reads position 8. Ids 5 and
	/// 6 hold identical lists, so both play the gray clips.
	/// </summary>
	public static Dictionary<int, List<string>> AnimationNames = new Dictionary<int, List<string>>() {
		{0, new List<string>() {
				"Medium",
				"redsimplebomb", 
				"redcrystal", 
				"book", 
				"Flashing", 
				"redsimplebombhint", 
				"redcrystalhint", 
				"bookhint", 
				"redcrush", 
				"bookopen"
			}
		}, 
		{1, new List<string>() {
				"Medium",
				"greensimplebomb", 
				"greencrystal", 
				"book", 
				"Flashing", 
				"greensimplebombhint", 
				"greencrystalhint", 
				"bookhint", 
				"greencrush", 
				"bookopen"
			}
		}, 
		{2, new List<string>() {
				"Medium", 
				"bluesimplebomb", 
				"bluecrystal",
				"book",
				"Flashing",
				"bluesimplebombhint",
				"bluecrystalhint",
				"bookhint",
				"bluecrush",
				"bookopen"
			}
		}, 
		{3, new List<string>() {
				"Medium",
				"yellowsimplebomb", 
				"yellowcrystal", 
				"book", 
				"Flashing", 
				"yellowsimplebombhint", 
				"yellowcrystalhint", 
				"bookhint", 
				"yellowcrush", 
				"bookopen"
			}
		}, 
		{4, new List<string>() {
				"Medium",
				"purplesimplebomb", 
				"purplecrystal",
				"book", 
				"Flashing", 
				"purplesimplebombhint", 
				"purplecrystalhint", 
				"bookhint", 
				"purplecrush", 
				"bookopen"
			}
		}, 
		{5, new List<string>() {
				"Medium",
				"graysimplebomb",
				"graycrystal",
				"book",
				"Flashing",
				"graysimplebombhint",
				"graycrystalhint",
				"bookhint",
				"graycrush",
				"bookopen"
			}
		}, 
		{6, new List<string>() {
				"Medium",
				"graysimplebomb",
				"graycrystal",
				"book",
				"Flashing",
				"graysimplebombhint",
				"graycrystalhint",
				"bookhint",
				"graycrush", 
				"bookopen"
			}
		}
	};

}

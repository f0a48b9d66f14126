// Stand-in for DigitalRuby.ThunderAndLightning (lightning bolt effect scripts), written from the game's calls; state only.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
	public class LightningBoltPrefabScriptBase : MonoBehaviour
	{
		// While on, no bolts are emitted.
		public bool ManualMode { get; set; }
	}

	public class LightningBoltPathScriptBase : LightningBoltPrefabScriptBase
	{
		public List<GameObject> LightningPath = new List<GameObject>();
	}

	public class LightningSplineScript : LightningBoltPathScriptBase
	{
		// The bolt runs through these objects' positions, in order.
		public void PopulateParameters(List<GameObject> points)
		{
			LightningPath = new List<GameObject>(points);
		}
	}
}

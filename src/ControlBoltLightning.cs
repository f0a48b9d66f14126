/*
 * Drives a lightning spline effect through the positions of board objects. Each ControlLightning
 * method maps chips or slots to slot GameObjects and orders them left to right by x. It repeats
 * that list two or three times, hands it to the spline script through PopulateParameters, and
 * turns ManualMode off. Start and the DeActive methods turn ManualMode on, so the effect stays
 * idle until a ControlLightning call. The single instance is reached through the static main set
 * in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ControlBoltLightning : MonoBehaviour
{
    public static ControlBoltLightning main;

    public DigitalRuby.ThunderAndLightning.LightningSplineScript splineScript;
    

    // Use this for initialization
    void Awake ()
    {
        main = this;
	}
	
	void Start ()
    {
        splineScript.ManualMode = true;
	}

    public void ControlLightningBook(List<Chip> allChips)
    {
        List<GameObject> list = new List<GameObject>();
        // Each chip is mapped to the GameObject of its parent slot, so the points sit on slots.
        // Ordering by x makes the path run left to right: slots at x 2, -1, 0 become -1, 0, 2.
        list = allChips.ConvertAll(c => c.parentSlot.slot.gameObject).OrderBy(g => g.transform.position.x).ToList<GameObject>();
        List<GameObject> points = new List<GameObject>();
        // The sorted list is added three times, so chips a, b, c give nine points in the order a b
        // c a b c a b c.
        points.AddRange(list);
        points.AddRange(list);
        points.AddRange(list);
        Debug.Log("duplicate: " + points.Count);
        splineScript.PopulateParameters(points);

        splineScript.ManualMode = false;
    }

    public void ControlLightningBook(Chip[] allChips, Chip[] allIceChips)
    {
        List<GameObject> list = new List<GameObject>();
        List<Chip> chips = new List<Chip>();
        chips.AddRange(allChips);
        chips.AddRange(allIceChips);
        // Normal and ice chips are merged before the sort, so both kinds are ordered together by
        // x.
        list = chips.ConvertAll(c => c.parentSlot.slot.gameObject).OrderBy(g => g.transform.position.x).ToList<GameObject>();
        List<GameObject> points = new List<GameObject>();
        points.AddRange(list);
        points.AddRange(list);
        points.AddRange(list);
        Debug.Log("duplicate: " + points.Count);
        splineScript.PopulateParameters(points);
        splineScript.ManualMode = false;
    }

    public void ControlLightningBook(List<Chip> allChips, GameObject go)
    {
        List<GameObject> list = new List<GameObject>();
        list = allChips.ConvertAll(c => c.parentSlot.slot.gameObject).OrderBy(g => g.transform.position.x).ToList<GameObject>();
        // go is appended after the sort, so it is always the last point whatever its x.
        list.Add(go);
        List<GameObject> points = new List<GameObject>();
        points.AddRange(list);
        points.AddRange(list);
        splineScript.PopulateParameters(list);
        // This second call, with the doubled list, is the one made last.
        splineScript.PopulateParameters(points);
        splineScript.ManualMode = false;
    }

    public void ControlLightningObject(List<Slot> list, GameObject go)
    {
        List<GameObject> listMade = new List<GameObject>();
        listMade = list.ConvertAll(c => c.gameObject).OrderBy(g => g.transform.position.x).ToList<GameObject>();
        listMade.Add(go);
        List<GameObject> points = new List<GameObject>();
        points.AddRange(listMade);
        points.AddRange(listMade);
        Debug.Log("duplicate: " + points.Count);
        splineScript.PopulateParameters(points);
        splineScript.ManualMode = false;
    }

    public void DeActiveLightningBook()
    {
        splineScript.ManualMode = true;
    }
    public void DeActiveLightningWizard()
    {
        splineScript.ManualMode = true;
    }
}

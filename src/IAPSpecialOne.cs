/// <summary>
/// Counters of the pack offers shown on the lose popup. number 1 with loop false offers the
/// special pack, times 1 the hard pack on level 31; a popup closed with another number sets it to
/// -1, and the hard popup's cancel sets times to -1, so that offer stops for this run.
/// </summary>
public static class IAPSpecialOne
{
	public static bool loop = false;
	public static int levelLose = 0;
	public static int number = 1;
	public static int times = 1;
}

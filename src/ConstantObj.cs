/*
 * Integer codes for boosters and rewards, kept as static fields that can be changed; the twelve
 * values are distinct and span 1 to 12.
 */
using UnityEngine;
 
public class ConstantObj
{
	public static int FreeMove = 2;
	public static int MagicWand = 3;
	public static int MagicWizard = 4;
	public static int MagicCombo = 5;
	public static int MagicBat = 6;
	public static int Hourglass = 7;
	public static int MagicBook = 1;
	public static int MagicBroom = 10;
	public static int Live = 8;
	public static int Gift = 9;
	public static int ExtraMove = 11;
	public static int LuckyWheel = 12;
}

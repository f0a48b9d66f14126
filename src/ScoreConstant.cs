/*
 * Holds fixed integer score amounts in one place: basic per-item points, Born and Dead points for
 * fire, crystal and book, and one Mix amount for each pairing of those three kinds.
 */
using UnityEngine;

public class ScoreConstant
{
    public const int ChipScore = 5;
    public const int WebScore = 20;
    public const int BlockScore = 20;
    public const int IceScore = 12;
    public const int EnemyScore = 1000;
    public const int MissionScore = 1000;

    public const int FireBornScore = 20;
    public const int CrystalBornScore = 50;
    public const int BookBornScore = 50;

    public const int FireDeadScore = 200;
    public const int CrystalDeadScore = 200;
    public const int BookDeadScore = 500;

    public const int FireFireMixScore = 1400;
    public const int FireCrystalMixScore = 1900;
    public const int CrystalCrystalMixScore = 2400;

    public const int FireBookMixScore = 2700;
    public const int CrystalBookMixScore = 2700;
    public const int BookBookMixScore = 6000;
}

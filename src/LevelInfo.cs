/*
 * Holds one level's setup: how many of each item type must be collected, the min, max,
 * probabilityBlast, narrowLimit and eggturn values, and two lists of board cells marked as ghost
 * or blast. Cells are stored as single indices on a nine-column grid. The counts act as a live
 * goal: KillAnItem lowers them and CheckCollectAllItems reports when all reach zero, so a copy
 * from getClone can be consumed without changing the original. Conversion operators map every
 * field to and from an OnePF.JSON object under keys matching the field names.
 */
using System.Collections.Generic;
using UnityEngine;

#region "LEVEL INFO"
/// <summary>
/// Serializable lets Unity save and show instances held in serialized fields.
/// </summary>
[System.Serializable]
public class LevelInfo
{
    public int level;
    public int red;
    public int blue;
    public int green;
    public int yellow;
    public int gray;
    public int hat;
    public int crystalball;
    public int fireball;
    public int book;
    public int min;
    public int probabilityBlast;
    public int max;
    public int narrowLimit;
    public int eggturn;
    /// <summary>
    /// Cell indices computed as y * 9 + x; see GetGhost.
    /// </summary>
    public List<int> ghost = new List<int>();
    public List<int> blast = new List<int>();


    /// <summary>
    /// level is not set here and stays 0.
    /// </summary>
    public LevelInfo() {
        red = 0;
        green = 0;
        yellow = 0;
        crystalball = 0;
        blue = 0;
        gray = 0;
        hat = 0;
        fireball = 0;
        book = 0;
        ghost = new List<int>();
        min = 0;
        probabilityBlast = 0;
        max = 0;
        blast = new List<int>();
        narrowLimit = 0;
        eggturn = 0;
    }
    // Constructor for initializing values
    public LevelInfo(int _level, int _red, int _blue, int _green,
                     int _yellow, int _gray, int _hat, int _crystalball,
                     int _fireball, int _book, List<int> _ghost, List<int> _blast,
                     int _min, int _max,int _probabilityBlast, int _narrowLimit,int _eggturn) {
        this.level = _level;
        this.red = _red;
        this.blue = _blue;
        this.green = _green;
        this.yellow = _yellow;
        this.gray = _gray;
        this.hat = _hat;
        this.crystalball = _crystalball;
        this.fireball = _fireball;
        this.book = _book;
        // The passed lists are stored by reference, not copied, so later edits to them by the
        // caller show up here.
        this.ghost = _ghost;
        this.blast = _blast;
        // Parameter order is min, max, probabilityBlast, which differs from the field declaration
        // order; the JSON operator follows the parameter order.
        this.min = _min;
        this.max = _max;
        this.probabilityBlast = _probabilityBlast;
        this.narrowLimit = _narrowLimit;
        this.eggturn = _eggturn;
    }


    public bool GetGhost(int x, int y) {
        for (int i = 0; i < ghost.Count; i++) {
            // Linear scan with index y * 9 + x, for example x = 2, y = 3 gives 29; x must be 0 to
            // 8, since x = 9, y = 0 gives the same index as x = 0, y = 1.
            if (ghost[i] == (y * 9) + x)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Same nine-column index rule as GetGhost, checked against blast.
    /// </summary>
    public bool GetBlast(int x, int y) {
        for (int i = 0; i < blast.Count; i++) {
            if (blast[i] == (y * 9) + x)
                return true;
        }
        return false;
    }


    // Convert LevelInfo to JSON
    public static implicit operator OnePF.JSON(LevelInfo value) {
        OnePF.JSON js = new OnePF.JSON();
        js["level"] = value.level;
        js["red"] = value.red;
        js["blue"] = value.blue;
        js["green"] = value.green;
        js["yellow"] = value.yellow;
        js["gray"] = value.gray;
        js["hat"] = value.hat;
        js["crystalball"] = value.crystalball;
        js["fireball"] = value.fireball;
        js["book"] = value.book;
        js["ghost"] = value.ghost;
        js["blast"] = value.blast;
        js["min"] = value.min;
        js["max"] = value.max;
        js["probabilityBlast"] = value.probabilityBlast;
        js["narrowLimit"] = value.narrowLimit;
        js["eggturn"] = value.eggturn;
        return js;
    }

    // Convert JSON to LevelInfo
    public static explicit operator LevelInfo(OnePF.JSON value) {
        return new LevelInfo(
            value.ToInt("level"),
            value.ToInt("red"),
            value.ToInt("blue"),
            value.ToInt("green"),
            value.ToInt("yellow"),
            value.ToInt("gray"),
            value.ToInt("hat"),
            value.ToInt("crystalball"),
            value.ToInt("fireball"),
            value.ToInt("book"),
            new List<int>(value.ToArray<int>("ghost")),
            new List<int>(value.ToArray<int>("blast")),
            value.ToInt("min"),
            value.ToInt("max"),
            value.ToInt("probabilityBlast"),
            value.ToInt("narrowLimit"),
            value.ToInt("eggturn")
        );
    }

    /// <summary>
    /// True only for the nine listed types with a count above zero; any other ItemType falls
    /// through to false.
    /// </summary>
    public bool CheckChipById(ItemType ID) {
        switch (ID) {
            case ItemType.Blue:
                if (blue > 0) return true;
                break;
            case ItemType.Red:
                if (red > 0) return true;
                break;
            case ItemType.Green:
                if (green > 0) return true;
                break;
            case ItemType.Gray:
                if (gray > 0) return true;
                break;
            case ItemType.Yellow:
                if (yellow > 0) return true;
                break;
            case ItemType.Hat:
                if (hat > 0) return true;
                break;
            case ItemType.Fire:
                if (fireball > 0) return true;
                break;
            case ItemType.Crystal:
                if (crystalball > 0) return true;
                break;
            case ItemType.Book:
                if (book > 0) return true;
                break;
        }
        return false;
    }

    /// <summary>
    /// Unlisted types return 0, which callers cannot tell apart from a listed type with no items
    /// left.
    /// </summary>
    public int getChip(ItemType ID) {
        switch (ID) {
            case ItemType.Blue:
                return blue;
            case ItemType.Red:
                return red;
            case ItemType.Green:
                return green;
            case ItemType.Gray:
                return gray;
            case ItemType.Yellow:
                return yellow;
            case ItemType.Hat:
                return hat;
            case ItemType.Fire:
                return fireball;
            case ItemType.Crystal:
                return crystalball;
            case ItemType.Book:
                return book;
        }
        return 0;
    }


    /// <summary>
    /// Only types with a positive count are included.
    /// </summary>
    public Dictionary<ItemType, int> GetListItemType() {
        // Insertion order is fixed as Red, Blue, Green, Gray, Hat, Yellow, Fire, Crystal, Book;
        // for red 3, blue 0, book 1 the result is {Red: 3, Book: 1}.
        Dictionary<ItemType, int> listType = new Dictionary<ItemType, int>();
        if (red > 0) listType.Add(ItemType.Red, red);
        if (blue > 0) listType.Add(ItemType.Blue, blue);
        if (green > 0) listType.Add(ItemType.Green, green);
        if (gray > 0) listType.Add(ItemType.Gray, gray);
        if (hat > 0) listType.Add(ItemType.Hat, hat);
        if (yellow > 0) listType.Add(ItemType.Yellow, yellow);
        if (fireball > 0) listType.Add(ItemType.Fire, fireball);
        if (crystalball > 0) listType.Add(ItemType.Crystal, crystalball);
        if (book > 0) listType.Add(ItemType.Book, book);
        return listType;
    }
    /// <summary>
    /// Counts never drop below zero, and the remaining count is returned.
    /// </summary>
    public int KillAnItem(ItemType ID) {
        // For red = 1, the first call returns 0 and later calls keep returning 0; an unlisted type
        // returns -1 and changes nothing.
        switch (ID) {
            case ItemType.Blue:
                if (blue > 0) blue--;
                return blue;
            case ItemType.Red:
                if (red > 0) red--;
                return red;
            case ItemType.Green:
                if (green > 0) green--;
                return green;
            case ItemType.Gray:
                if (gray > 0) gray--;
                return gray;
            case ItemType.Yellow:
                if (yellow > 0) yellow--;
                return yellow;
            case ItemType.Hat:
                if (hat > 0) hat--;
                return hat;
            case ItemType.Fire:
                if (fireball > 0) fireball--;
                return fireball;
            case ItemType.Crystal:
                if (crystalball > 0) crystalball--;
                return crystalball;
            case ItemType.Book:
                if (book > 0) book--;
                return book;
        }
        return -1;
    }

    public bool CheckCollectAllItems() {
        // Requires every count to be exactly zero; KillAnItem never takes them below zero.
        if (red == 0 && blue == 0 && green == 0 && gray == 0 && hat == 0 && yellow == 0 && fireball == 0 && crystalball == 0 && book == 0)
            return true;
        else
            return false;
    }

    public LevelInfo getClone() {
        // New lists are built for ghost and blast, so changes to the clone's cells or counts leave
        // this instance unchanged.
        return new LevelInfo {
            level = this.level,
            red = this.red,
            blue = this.blue,
            green = this.green,
            yellow = this.yellow,
            gray = this.gray,
            hat = this.hat,
            crystalball = this.crystalball,
            fireball = this.fireball,
            book = this.book,
            ghost = new List<int>(this.ghost),
            blast = new List<int>(this.blast),
            min = this.min,
            max = this.max,
            probabilityBlast = this.probabilityBlast,
            narrowLimit = this.narrowLimit,
            eggturn = this.eggturn
        };
    }
}

#endregion

/*
 * Holds one board's grid state in parallel arrays indexed [column, row] and fills the starting
 * chips. The constructor gives slots, chips and powerUps subY extra rows beyond height, while the
 * obstacle layers cover only width by height. The range-checked getters return a fixed value for
 * any cell outside their array, and getListOfGhost and NewRandomChip depend on those values.
 * FirstChipGeneration must run after the layout arrays and chipCount are set: it marks occupied
 * cells -1, fills each 0 cell with a random kind and then shifts the kinds down by one.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Field
{
    public int width;
    public int height;

    /// <summary>
    /// Number of chip kinds: NewRandomChip draws 0..chipCount, and FirstChipGeneration then lowers
    /// each positive draw by one.
    /// </summary>
    public int chipCount;

    /// <summary>
    /// Extra rows in slots, chips and powerUps beyond height; GetSlot and GetChip accept them, the
    /// other getters do not.
    /// </summary>
    public int subY = 9;

    public int[,] slots;
    /// <summary>
    /// 0 marks a cell still to be filled and -1 a cell that must stay without a chip; NewRandomChip
    /// leaves -1 cells alone.
    /// </summary>
    public int[,] chips;
    public int[,] powerUps;

    public int[,] blocks;

    public int[,] web;
    public int[,] ice;
    public bool[,] bat;
    public bool[,] fixedBottle;
    public bool[,] ghost;

    public int[,] enemy;

    public int[] bottles;
    public FieldTarget target;

    public int targetValue;

    public int spiderAge = 0;
    public int frogAge = 0;
    public int penguineAge = 0;
    public int tombAge = 0;
    public int narrowAge = 0;
    public int bottleNumber = 0;

    public bool isTutorial = false;

    public int[,] tut;

    public int spiderNumber = 0;
    public int frogNumber = 0;
    public int penguineNumber = 0;
    public int tombNumber = 0;
    public int narrowNumber = 0;


    public Field(int w, int h)
    {
        width = w;
        height = h;
        slots = new int[w, h + subY];
        chips = new int[w, h + subY];
        powerUps = new int[w, h + subY];
        blocks = new int[w, h];
        web = new int[w, h];
        ice = new int[w, h];
        bat = new bool[w, h];
        ghost = new bool[w, h];

        enemy = new int[w, h];
        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                enemy[i, j] = 0;
            }
        }
        bottleNumber = 0;
        bottles = new int[w];
        frogAge = 0;
        spiderAge = 0;
        penguineAge = 0;
        narrowAge = 0;
        isTutorial = false;
        tut = new int[w, h];

        fixedBottle = new bool[w, h];
    }

    /// <summary>
    /// Walks up to three cells in each direction and stops after the first cell whose block is
    /// above zero, so that blocking cell is itself in the list. The bound check guards only the
    /// array read, so coordinates past the edge are returned too; for x = 0 the left arm is (-1,y),
    /// (-2,y), (-3,y).
    /// </summary>
    public List<Vector2> GetRangeOfSlot(int x, int y)
    {
        List<Vector2> range = new List<Vector2>();
        for (int i = 1; i < 4; i++)
        {
            range.Add(new Vector2(x + i, y));
            if (i + x < width && blocks[x + i, y] > 0)
            {
                break;
            }
        }
        for (int i = 1; i < 4; i++)
        {
            range.Add(new Vector2(x - i, y));
            if (x - i >= 0 && blocks[x - i, y] > 0)
            {
                break;
            }
        }
        for (int i = 1; i < 4; i++)
        {
            range.Add(new Vector2(x, y - i));
            if (y - i >= 0 && blocks[x, y - i] > 0)
            {
                break;
            }
        }
        for (int i = 1; i < 4; i++)
        {
            range.Add(new Vector2(x, y + i));
            if (y + i < height && blocks[x, y + i] > 0)
            {
                break;
            }
        }
        return range;
    }

    /// <summary>
    /// Off-grid cells read as 1, a nonzero slot, so callers that need slot 0 treat the edge as
    /// unavailable.
    /// </summary>
    public int GetSlot(int x, int y)
    {
        if (x >= 0 && x < width && y >= 0 && y < height + subY)
        {
            return slots[x, y];
        }
        return 1;
    }

    public bool GetGhost(int x, int y)
    {
        if (x >= 0 && x < width && y >= 0 && y < height)
        {
            return ghost[x, y];
        }
        return false;
    }

    public int GetBlock(int x, int y)
    {
        if (x >= 0 && x < width && y >= 0 && y < height)
        {
            return blocks[x, y];
        }
        return -1;
    }

    public int GetEnemy(int x, int y)
    {
        if (x >= 0 && x < width && y >= 0 && y < height)
        {
            return enemy[x, y];
        }
        return -1;
    }

    public int getWebNumber()
    {
        int count = 0;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (web[i, j] > 0)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public int getIceNumber()
    {
        int count = 0;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (ice[i, j] > 0)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Columns whose bottles entry is above zero plus cells flagged fixedBottle; two such columns
    /// and three fixed bottles give 5.
    /// </summary>
    public int getMissionNumber()
    {
        int count = 0;
        for (int i = 0; i < bottles.Length; i++)
        {
            if(bottles[i] > 0)
            {
                count++;
            }
        }

        for(int i = 0; i < width; i++)
        {
            for(int j = 0; j < height; j++)
            {
                if(fixedBottle[i,j])
                {
                    count++;
                }
            }
        }

        return count;
    }

    public int GetChip(int x, int y)
    {
        if (x >= 0 && x < width && y >= 0 && y < height + subY)
        {
            return chips[x, y];
        }
        return 0;
    }

    public void SetBlock(int x, int y, int v)
    {
        blocks[x, y] = v;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so with chipCount 5 draws are
    /// 0..5.
    /// </summary>
    public void NewRandomChip(int x, int y, bool unmatching)
    {
        if (chips[x, y] == -1)
        {
            return;
        }
        chips[x, y] = Random.Range(0, chipCount + 1);
        // Redraws until the chip differs from all four neighbours. Off-grid and unfilled
        // neighbours both read as 0, so a 0 draw is rejected wherever such a neighbour exists.
        if (unmatching)
        {
            while (GetChip(x, y) == GetChip(x, y + 1) || GetChip(x, y) == GetChip(x + 1, y) || GetChip(x, y) == GetChip(x, y - 1) || GetChip(x, y) == GetChip(x - 1, y))
            {
                chips[x, y] = Random.Range(0, chipCount + 1);
            }
        }
    }

    /// <summary>
    /// Lists each ghost cell with at least one free neighbour among eight, free meaning no ghost,
    /// block and enemy at most 0 and slot exactly 0. Off-grid neighbours never count, because
    /// GetSlot returns 1 and GetBlock and GetEnemy return -1 there.
    /// </summary>
    public List<Vector2> getListOfGhost()
    {
        List<Vector2> result = new List<Vector2>();
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (ghost[i, j])
                {
                    if (!GetGhost(i + 1, j) && GetBlock(i + 1, j) <= 0 && GetSlot(i + 1, j) == 0 && GetEnemy(i + 1, j) <= 0 ||
                        !GetGhost(i - 1, j) && GetBlock(i - 1, j) <= 0 && GetSlot(i - 1, j) == 0 && GetEnemy(i - 1, j) <= 0 ||
                        !GetGhost(i, j + 1) && GetBlock(i, j + 1) <= 0 && GetSlot(i, j + 1) == 0 && GetEnemy(i, j + 1) <= 0 ||
                        !GetGhost(i, j - 1) && GetBlock(i, j - 1) <= 0 && GetSlot(i, j - 1) == 0 && GetEnemy(i, j - 1) <= 0 ||
                        !GetGhost(i + 1, j - 1) && GetBlock(i + 1, j - 1) <= 0 && GetSlot(i + 1, j - 1) == 0 && GetEnemy(i + 1, j - 1) <= 0 ||
                        !GetGhost(i - 1, j - 1) && GetBlock(i - 1, j - 1) <= 0 && GetSlot(i - 1, j - 1) == 0 && GetEnemy(i - 1, j - 1) <= 0 ||
                        !GetGhost(i + 1, j + 1) && GetBlock(i + 1, j + 1) <= 0 && GetSlot(i + 1, j + 1) == 0 && GetEnemy(i + 1, j + 1) <= 0 ||
                        !GetGhost(i - 1, j + 1) && GetBlock(i - 1, j + 1) <= 0 && GetSlot(i - 1, j + 1) == 0 && GetEnemy(i - 1, j + 1) <= 0)
                    {
                        result.Add(new Vector2(i, j));
                    }
                }
            }
        }
        return result;
    }

    public void FirstChipGeneration()
    {

        isTutorial = DataAssistant.main.levelProfile.isTutorial;

        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Occupied cells become -1 so the fill below skips them; only rows below height
                // are checked, so the subY rows are all filled.
                if (slots[i, j] != 0 || blocks[i, j] > 0 || bat[i, j] || enemy[i, j] > 0 || fixedBottle[i, j])
                {
                    chips[i, j] = -1;
                }
            }
        }

        // Snapshot of the playable area holding only -1 marks and 0 gaps, taken before the random
        // fill; this 9 by 9 copy requires width and height of at most 9.
        int[,] result = new int[9, 9];

        for ( int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                result[i, j] = chips[i, j];
            }
        }

        // Fills column by column, so each cell meets an already filled neighbour at j - 1 and a
        // still empty one at j + 1.
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height + subY; j++)
            {
                if (chips[i, j] == 0)
                {
                    NewRandomChip(i, j, true);
                }
            }
        }
        // Shifts drawn kinds 1..chipCount down to 0..chipCount-1; -1 marks are untouched.
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height + subY; j++)
            {
                if (chips[i, j] > 0)
                {
                    chips[i, j]--;
                }
            }
        }

        if (isTutorial)
        {
            DFS.SwapArray(result);
        }

        
    }
}

/*
 * Wraps one mandala circle from the server. It pairs each square master row for this mandala,
 * rarity and circle step with that square's open and can-open state. The constructor sets
 * MandalaId and Rarity before calling SetResponse, because the square filter reads both.
 * SquareOpen only appends to Data.square_ids, so the cached flags in SquareDataList change only
 * when UpdateSquareStatus runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.MandalaData;
using Brasatia.Upgrade;

public class MandalaCircleData
{
    public MandalaCircleData(int mandalaIdValue, int rarityValue, MandalaCircle value)
    {
        MandalaId = mandalaIdValue;
        Rarity = rarityValue;
        SetResponse(value);
    }

    public List<MandalaSquareData> SquareDataList { get; private set; }
    public MandalaCircle Data { get; private set; }
    public int MandalaId { get; private set; }
    public int Rarity { get; private set; }

    public void SetResponse(MandalaCircle value)
    {
        Data = value;
        // A rarity of 0 is treated as 2, so such a circle lists the rarity-2 squares.
        if (Rarity == 0)
        {
            Rarity = 2;
        }
        var squareMaster = MasterDataManager.Data.MandalaSquare
            .Where(each => each.mandala_id == MandalaId && each.rarity == Rarity && each.circle_step == Data.circle_step)
            .ToList();
        // squareMaster.Count is passed as the last id, so the square whose id equals the row count
        // follows the last-square rule.
        SquareDataList = squareMaster
            .Select(master =>
                new MandalaSquareData(master, IsOpenSquare(master.square_id), IsCanOpenSquare(master.square_id, squareMaster.Count)))
            .ToList();
    }

    /// <summary>
    /// 曼荼羅ライン開放状態を取得
    /// </summary>
    /// <param name="squareId">check</param>
    /// <param name="maxId">max MasterDirectory List Count</param>
    private bool IsCanOpenSquare(int squareId, int maxId)
    {
        if (squareId == 1)
        {
            return true;
        }
        // For a middle square, the three clauses reduce to "either neighbour is open". Example
        // with 6 squares and only square 2 open: squares 1 and 3 pass, while 4 and 5 fail.
        if (squareId != 1 && squareId != maxId)
        {
            return (IsOpenSquare(squareId + 1) && !IsOpenSquare(squareId - 1))
                || (!IsOpenSquare(squareId + 1) && IsOpenSquare(squareId - 1))
                || (IsOpenSquare(squareId + 1) && IsOpenSquare(squareId - 1));
        }
        // The last square checks square 1 instead of its lower neighbour. With 6 squares, square 6
        // becomes openable as soon as square 1 opens.
        return squareId == maxId && IsOpenSquare(1);
    }

    public void SquareOpen(int squareID)
    {
        if (!IsOpenSquare(squareID))
        {
            // The array grows by one and the id goes at the end. Because an id that is already
            // open is skipped, this path never adds a duplicate.
            Array.Resize(ref Data.square_ids, Data.square_ids.Length + 1);
            Data.square_ids[Data.square_ids.Length - 1] = squareID;
        }
    }

    public bool IsAllSquareOpen()
    {
        // Reads the cached IsOpen flags, not square_ids. An empty SquareDataList returns true.
        return SquareDataList.All(squareData => squareData.IsOpen);
    }

    public bool IsOpenSquare(int squareID)
    {
        return Data.square_ids.Contains(squareID);
    }

    public void UpdateSquareStatus()
    {
        for (int i = 0; i < SquareDataList.Count; i++)
        {
            SquareDataList[i].IsOpen = IsOpenSquare(SquareDataList[i].MasterData.square_id);
            SquareDataList[i].IsCanOpen = IsCanOpenSquare(SquareDataList[i].MasterData.square_id, SquareDataList.Count);
        }
    }
}

/*
 * Builds wrappers over a mandala status: a MandalaRarityBoardData for each entry in rarity_boards,
 * and inside each, a MandalaCircleData for each circle. The mandala id and board rarity are passed
 * down so the circles can filter their square masters. Each SetData call rebuilds its child list,
 * replacing earlier wrappers and any state they held.
 */
using System.Collections.Generic;
using System.Linq;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.MandalaData;
using Brasatia.Upgrade;

public class MandalaData
{
    public MandalaData(MandalaStatus value = null)
    {
        if (value != null)
        {
            SetData(value);
        }
    }

    public MandalaStatus data { get; private set; }
    public List<MandalaRarityBoardData> rarityBoards { get; private set; }

    public void SetData(MandalaStatus value)
    {
        data = value;
        // value must be non-null. The constructor's null check is what lets an instance exist with
        // data and rarityBoards both null.
        rarityBoards = value.rarity_boards.Select(each => new MandalaRarityBoardData(data.mandala_id,each)).ToList();
    }
}

public class MandalaRarityBoardData
{
    public MandalaRarityBoardData(int mandalaIdValue, MandalaRarityBoard value)
    {
        mandalaId = mandalaIdValue;
        // mandalaId is assigned first, but circles get the id passed to SetData, because its
        // parameter hides the property of the same name.
        SetData(mandalaId,value);
    }
    public MandalaRarityBoard Data { get; private set; }
    public List<MandalaCircleData> circles { get; private set; }
    public int mandalaId { get; private set; }

    private MandalaBoardMaster master;

    public void SetData(int mandalaId, MandalaRarityBoard value)
    {
        Data = value;
        circles = value.circles.Select(each => new MandalaCircleData(mandalaId, Data.rarity, each)).ToList();
    }

    public bool IsAllOpenCircles()
    {
        // True only for an open board with exactly three circles whose squares are all open. A
        // board with any other circle count never counts as complete.
        return Data.is_open == 1 && circles.Count == 3 && circles.All(each => each.IsAllSquareOpen());
    }

    public MandalaBoardMaster GetMasterData()
    {
        if (master == null)
        {
            // The first call caches the row, and First throws if no board master matches. SetData
            // does not reset this cache.
            master = MasterDataManager.Data.MandalaBoard.Where(each => each.mandala_id == mandalaId && each.rarity == Data.rarity).First();
        }
        return master;
    }

    public List<MandalaSquareData> GetSquareMaster(int maxStep, int squareID)
    {
        // Returns the squares of the first circle whose circle_step equals maxStep, so such a
        // circle must exist.
        return circles.Find(circle => circle.Data.circle_step == maxStep).SquareDataList;
    }

    public bool IsOpenSquare(int maxStep, int squareID)
    {
        // Checks the circle's raw square_ids instead of the cached flags, so it sees SquareOpen at
        // once.
        return circles.Find(circle => circle.Data.circle_step == maxStep).IsOpenSquare(squareID);
    }
}

/*
 * Kinds of item a mail can hold, using the object_type numbers; no member has the value 7.
 */
namespace Brasatia.MailBox
{
    /// <summary>
    /// 受取箱の受け取り物の種別 (UserMailbox.object_type)
    /// </summary>
    public enum MailBoxReceiveObjectType
    {
        FriendPoint = 1,
        Bill = 2,
        Consumable = 3,
        Hotoke = 4,
        Equip = 5,
        Seat = 6,
        Furniture = 8,
        Scenery = 9,
        Title = 10,
        Scene = 11,
    }
}

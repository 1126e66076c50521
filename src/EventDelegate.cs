/// <summary>
/// Callback that receives the id of the item it reports on (e.g. a news banner closed with skip).
/// </summary>
public delegate void EventDelegate(int id);

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 可拖拽物体 of the element lessons: the mouse-drag item (press sends 6022, release 6023 with
    /// its id; Init cancels a drag in progress)
    /// </summary>
    public class LegacyDraggableItem : LegacyDragItemByMouse
    {
    }
}

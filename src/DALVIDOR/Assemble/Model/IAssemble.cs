/*
 * Declares the drag-assembly controls: dragging a named part, undoing one step or all of them, and
 * resetting the part data.
 */
namespace DALVIDOR.Assemble.Model
{
    /// <summary>
    /// 拖拽组装的控制接口
    /// </summary>
    public interface IAssemble
    {
        void StartDrag(string _modelName);
        void EndDrag();
        void StepRevoke();
        void AllRevoke();
        void ResetModelData();
    }
}

/*
 * Over this object's collider, sends message 6025 and onEnterModel unless the pointer is over UI;
 * exit always sends 6026 and onExitModel.
 */
namespace DRASALOR.Core
{ 
public class EnterModel : ApplicationBase
{
    public StringEvent onEnterModel;
    public StringEvent onExitModel;
    void OnMouseEnter()
    {
        if (!UITool.IsPointerOverUIObject())
        {
            SendStringMsg(6025, this.name);
            onEnterModel?.Invoke(this.name);
        }
    }

    void OnMouseExit()
    {
        SendStringMsg(6026, this.name);
        onExitModel?.Invoke(this.name);
    }
}
}

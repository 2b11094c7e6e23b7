// 组装部件类型 (1-based, cast from the drag index): the jet engine (PlaneController, EngineDrag) and the
// SM lesson (SM.SMPlaneController, SMDrag) both use this one global enum, each counting its parts from 1.
public enum PlaneType
{
    None = 0,
    进气壳体 = 1,
    压气机 = 2,
    燃烧室 = 3,
    涡轮 = 4,
    外罩 = 5,
    one = 1,
    two = 2,
    three = 3,
}

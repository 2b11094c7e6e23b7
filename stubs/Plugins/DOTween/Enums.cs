// Stand-in for DOTween's (Demigiant) enums and delegates: Ease, LoopType, RotateMode, PathType, PathMode,
// ScrambleMode, TweenCallback, and DG.Tweening.Core's DOGetter/DOSetter.
namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType
    {
        Restart, Yoyo, Incremental
    }

    public enum RotateMode
    {
        Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd
    }

    public enum PathType
    {
        Linear, CatmullRom
    }

    public enum PathMode
    {
        Ignore, Full3D, TopDown2D, Sidescroller2D
    }

    public enum ScrambleMode
    {
        None, All, Uppercase, Lowercase, Numerals, Custom
    }

    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    // Options of vector tweens (DOMove, DOAnchorPos, DOSizeDelta ...): snapping rounds each value to an integer.
    public struct VectorOptions
    {
        public bool snapping;
    }
}

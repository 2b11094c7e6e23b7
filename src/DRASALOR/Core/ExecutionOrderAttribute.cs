/*
 * Declares class-level attributes that carry script ordering data: an absolute Order, or a target
 * type to run after or before, with a fixed step of 10. All derive from the empty CustomAttribute
 * base, so reflection can gather them by that one base type; they only store values and apply no
 * ordering themselves.
 */
using System;
namespace DRASALOR.Core
{
    /// <summary>
    /// Empty abstract base; the ExecutionOrder, ExecuteAfter, ExecuteBefore, Foldout and ModifierID
    /// attributes all derive from it.
    /// </summary>
    public abstract class CustomAttribute : Attribute
    {

    }

    /// <summary>
    /// 特性 :继承時也會拷貝 支持复数和派生類型
    /// <para>設定本體腳本的執行順序</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
    Inherited = true, AllowMultiple = true)]
    public class ExecutionOrderAttribute : CustomAttribute
    {
        /// <summary>
        /// 腳本的執行順序
        /// </summary>
        public int Order { get; private set; }

        public ExecutionOrderAttribute(int order)
        {
            this.Order = order;
        }
    }

    /// <summary>
    /// 特性 :繼承時會拷貝 支持复数和派生類型
    /// <para>設定我的腳本要在哪個腳本之後執行</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
    Inherited = true, AllowMultiple = true)]
    public class ExecuteAfterAttribute : CustomAttribute
    {
        /// <summary>
        /// Always 10, set by the constructor; the private setter keeps it from changing afterwards.
        /// </summary>
        public int OrderIncrease { get; private set; }

        /// <summary>
        /// 參考的目標
        /// </summary>
        public Type TargetType { get; private set; }

        public ExecuteAfterAttribute(Type targetType)
        {
            this.OrderIncrease = 10;
            // Stored as given, with no null check.
            this.TargetType = targetType;
        }
    }

    /// <summary>
    /// 特性 :繼承時会拷貝 支持复数和派生類型
    /// <para>設定我的腳本要在哪個腳本之前執行</para>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true,
    AllowMultiple = true)]
    public class ExecuteBeforeAttribute : CustomAttribute
    {
        /// <summary>
        /// Always 10, the same fixed step as OrderIncrease.
        /// </summary>
        public int OrderDecrease { get; private set; }

        /// <summary>
        /// 参考的目標
        /// </summary>
        public Type TargetType { get; private set; }

        public ExecuteBeforeAttribute(Type targetType)
        {
            this.OrderDecrease = 10;
            this.TargetType = targetType;
        }
    }
}

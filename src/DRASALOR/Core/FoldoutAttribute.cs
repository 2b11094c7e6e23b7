/*
 * Field attribute that stores a foldout group name and a FoldEverything flag; AllowMultiple lets
 * one field carry several of them.
 */
#pragma warning disable 0414
using System;
namespace DRASALOR.Core
{
    /// <summary>
    /// 折叠特性 :按组名折叠显示字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Field,
       AllowMultiple = true, Inherited = true)]
    public class FoldoutAttribute : CustomAttribute
    {
        /// <summary>
        /// 如果启用 表示 诸如属性不仅只能折叠单个的 同时其他的内容都要折叠
        /// </summary>
        public bool FoldEverything { get; private set; }
        /// <summary>
        /// 要显示的组名
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// foldEverything defaults to true, so new FoldoutAttribute("Stats") sets Name to "Stats"
        /// and FoldEverything to true.
        /// </summary>
        public FoldoutAttribute(string name, bool foldEverything = true)
        {
            this.FoldEverything = foldEverything;
            this.Name = name;
        }
    }
}

/*
 * Method attribute that stores one string Name used as a label; AllowMultiple lets a method carry
 * several such names.
 */
#pragma warning disable 0414
using System;
/// <summary>
/// 特性 :
/// <para>辨识方法的唯一性 其他上下文通过调用函数名 调用指定的方法</para> 
/// <para>参数通过Array传入</para>
/// </summary>
namespace DRASALOR.Core
{
    [AttributeUsage(AttributeTargets.Method,
      AllowMultiple = true, Inherited = true)]
    public class ModifierIDAttribute : CustomAttribute
    {
        /// <summary>
        /// 方法的标签名
        /// </summary>
        public string Name { get; private set; }

        public ModifierIDAttribute(string name)
        {
            this.Name = name;
        }

    }
}

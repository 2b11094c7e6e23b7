/// <summary>
/// 课程界面的标签页类型
/// </summary>
public enum UIPageType
{
    知识介绍,
    结构,
    原理,
    实验
}

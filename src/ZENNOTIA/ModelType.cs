/*
 * Thirteen steps in order; 第n步 has the value n − 1.
 */
namespace ZENNOTIA
{
    // 木块拆装演示的步骤
    public enum ModelType
    {
        第1步,
        第2步,
        第3步,
        第4步,
        第5步,
        第6步,
        第7步,
        第8步,
        第9步,
        第10步,
        第11步,
        第12步,
        第13步,
    }
}

/*
 * Static table that maps part indices 0 to 11 to scene object names. InitData must run before
 * GetModelName, which returns the name whose Code equals the index, or null when no entry matches.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    /// <summary>
    /// 安防关闭锁的模型顺序和模型名称的获取
    /// </summary>
    public class ClosedSelfModelOrder
    {
        private static ModelCode[] ModelNames;
        public static void InitData()
        {
            // Twelve entries, each with a Code equal to its array position. The trailing comments
            // name each part.
            ModelNames = new ModelCode[12];
            ModelNames[0] = new ModelCode(0, "TEMPORARY_IMPORT_NAMESPACE__馑_pCube2Sh");//内侧帽
            ModelNames[1] = new ModelCode(1, "TEMPORARY_IMPORT_NAMESPACE__馑_pCube3Sh");//外侧帽
            ModelNames[2] = new ModelCode(2, "transform7");//轴内侧零件
            ModelNames[3] = new ModelCode(3, "transform2");//中间内侧轴圈零件
            ModelNames[4] = new ModelCode(4, "TEMPORARY_IMPORT_NAMESPACE__馑_pCube1Sh");//中间外侧轴圈零件
            ModelNames[5] = new ModelCode(5, "transform6");//弹片
            ModelNames[6] = new ModelCode(6, "transform5");//螺栓
            ModelNames[7] = new ModelCode(7, "transform1");//轴外侧零件
            ModelNames[8] = new ModelCode(8, "transform4");//6个内侧蛙肚的圆
            ModelNames[9] = new ModelCode(9, "TEMPORARY_IMPORT_NAMESPACE__馑_pCube4Sh");//蛙肚的圆内侧的引脚
            ModelNames[10] = new ModelCode(10, "TEMPORARY_IMPORT_NAMESPACE__馑_pCube5Sh");//蛙肚圆外侧的引脚
            ModelNames[11] = new ModelCode(11, "transform3");//已经装配好的物体和模型
        }

        public static string GetModelName(int  modelIndex)
        {
            if (modelIndex < 0 || modelIndex > ModelNames.Length)
            {
                return null;
            }
            else
            {
                // Searches by Code rather than by array position, so the lookup does not depend on
                // entry order. For example, GetModelName(6) returns "transform5", and 12 finds no
                // match and returns null.
                foreach (var item in ModelNames)
                {
                    if (item.Code == modelIndex)
                    {
                        return item.ModelName;
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Pairs a part index with the name of its scene object.
    /// </summary>
    public struct ModelCode
    {
        public int Code;
        public string ModelName;

        public ModelCode(int _code, string _modelName)
        {
            this.Code = _code;
            this.ModelName = _modelName;
        }
    }
}

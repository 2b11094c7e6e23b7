using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// Unity工具
    /// </summary>
    public static class UnityTool
    {
        /// <summary>
        /// 随机真假
        /// </summary>
        public static bool RandomBool { get { return Random.Range(0, 2) == 0; } }

        /// <summary>
        /// a and b count as equal when they differ by less than threshold.
        /// </summary>
        public static bool Approximately(float a, float b, float threshold)
        {
            return Mathf.Abs(a - b) < threshold;
        }

        /// <summary>
        /// The element of arr closest to value; value itself when arr is empty.
        /// </summary>
        public static float NearestValue(float[] arr, float value)
        {
            if (arr.IsNullOrEmpty())
                return value;
            float nearest = arr[0];
            for (int i = 1; i < arr.Length; i++)
            {
                if (Mathf.Abs(arr[i] - value) < Mathf.Abs(nearest - value))
                    nearest = arr[i];
            }
            return nearest;
        }

        /// <summary>
        /// 距离的平方（省去开方）
        /// </summary>
        public static float DistancePow(this Vector3 a, Vector3 b)
        {
            return (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z);
        }

        /// <summary>
        /// StreamingAssets下文件的完整路径
        /// </summary>
        public static string StreamingAssetsFullPath(string fileName)
        {
            return System.IO.Path.Combine(Application.streamingAssetsPath, fileName);
        }
    }
}

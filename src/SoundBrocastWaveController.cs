/*
 * Simulates water ripples on a grid and shows them as a texture. Start creates the texture, two
 * height buffers and a shared color array, binds the texture to the material's "_WaterUV", and
 * starts ThreadWave. PopWater writes impulses into waveA. The thread derives waveB from waveA's
 * neighbours, writes slope-based colors into allColor, and swaps the buffers. Update uploads
 * allColor every frame, and OnDestroy ends the loop.
 */
using System.Threading;

using UnityEngine;
using UnityEngine.UI;

public class SoundBrocastWaveController : MonoBehaviour {

    public Texture2D m_waterTexture;
    private Material m_waterMatrial;

    /// <summary>
    /// The grid and texture sizes are read only in Start.
    /// </summary>
    public int m_texHeight = 512;
    public int m_texWidth = 512;

    private float[,] waveA;

    private float[,] waveB;
    //衰减值
    public float decrement = 0.025f;

    //是否继续
    private bool keepRunning = true;

    //线程休眠时间
    int time;

    Color[] allColor;
	void Start () {
        
        m_waterTexture = new Texture2D(m_texWidth, m_texHeight, TextureFormat.RGBA32, false);
        m_waterMatrial = GetComponent<MeshRenderer>().material;
        Debug.Log("m_waterMatrial==" + m_waterMatrial);
        waveA = new float[m_texWidth, m_texHeight];
        waveB = new float[m_texWidth, m_texHeight];

        m_waterMatrial.SetTexture("_WaterUV", m_waterTexture);

        allColor = new Color[m_texWidth*m_texHeight];

        new Thread(ThreadWave).Start();
       
    }

    /// <summary>
    /// 一个湖面，我们拿到点击的位置并且根据 _waveA 记录下数值
    /// </summary> 
    public void PopWater(Vector2 pos)
    {
        // Both pos components map onto the grid and must be at least 0 and below 1. A value of 1
        // would index one past the last cell.
        float x = pos.x;
        float y = pos.y;
        waveA[(int)(m_texWidth * x), (int)(m_texHeight * y)] = 1;

    }
    /// <summary>
    /// Raises a 3×3 block at the centre.
    /// </summary>
    public void PopWater()
    {
        waveA[m_texWidth/2, m_texHeight / 2] = 1;

        waveA[m_texWidth / 2-1, m_texHeight / 2] = 1;
       
        waveA[m_texWidth / 2+1, m_texHeight / 2] = 1;
        
        waveA[m_texWidth/ 2, m_texHeight / 2-1] = 1;

        waveA[m_texWidth / 2, m_texHeight / 2+1] = 1;

        waveA[m_texWidth / 2-1, m_texHeight / 2-1] = 1;
        waveA[m_texWidth / 2-1, m_texHeight / 2+1] = 1;
        waveA[m_texWidth / 2+1, m_texHeight / 2-1] = 1;
        waveA[m_texWidth / 2+1, m_texHeight / 2+1] = 1;

    }
	
	// Update is called once per frame
	void Update () {

       
        ComputeWave();

        // Lets the thread sleep for about one frame, in milliseconds, between steps.
        time = (int)(Time.deltaTime * 1000);
       
    }
    private void OnDestroy()
    {
        keepRunning = false;
    }
   

    void ThreadWave()
    {
        while (keepRunning)
        {
            Thread.Sleep(time);
            for (int j = 1; j < m_texWidth - 1; j++)
            {
                for (int i = 1; i < m_texHeight - 1; i++)
                {
                    //水波纹传递的公式
                    waveB[j, i] = (waveA[j - 1, i] + waveA[j + 1, i] + waveA[j, i- 1] + waveA[j, i + 1]
                         + waveA[j-1,i  - 1] + waveA[j+1,i - 1] + waveA[j-1,i + 1] + waveA[j +1,i+ 1]) / 4 - waveB[j,i];
                    float value = waveB[j, i];
                    if (value > 1)
                        waveB[j, i] = 1;
                    if (value < -1)
                        waveB[j, i] = -1;
                    if (value > -0.0001 && value < 0.0001)
                        waveB[j, i] = 0;
                    float normal_Y = (waveB[j-1, i] - waveB[j+1, i])/2;
                    float normal_X = (waveB[j , i-1] - waveB[j , i+1]) / 2;

                    // Slopes in the range −1..1 map to color channels 0..1. A flat cell becomes
                    // 0.5.
                    float normal_x = (normal_Y) / 2 + 0.5f;
                    float normal_y = (normal_X) / 2 + 0.5f;

                    Color col = new Color(normal_x, normal_y, 0f);
                    //衰减
                    waveB[j, i] -= waveB[j, i] * decrement;

                    allColor[j + m_texWidth * i] = col;
                }
            }
            //交换缓冲区
            float[,] temp = waveA;
            waveA = waveB;
            waveB = temp;
        }
    }
 
    void ComputeWave()
    {
        m_waterTexture.SetPixels(allColor);
        m_waterTexture.Apply();
    }
}

/*
 * Simulates filling a pot from another vessel and pouring it out, by stepping a LiquidVolume level
 * up or down by COEFFICIENT per step. Update runs in one of two modes chosen by operationIndex. In
 * mode 0 it calls AddWater while floodPot is flooding, and once the pot is full it drains the
 * level to 0.8 and turns the pot upright. In mode 1 it tilts the pot by level while isPouring is
 * set. FloodWater flips the pot and starts the flood in a tween callback. PourWater switches to
 * mode 1, each completed tilt tween removes one step through huw, and ReduceWater ends pouring
 * once the level is nearly empty.
 */
using LiquidVolumeFX;
using UnityEngine;
using DG.Tweening;

namespace DALVIDOR
{
    public class PouringPot : MonoBehaviour
    {
        /// <summary>
        /// 当前所处于的状态
        /// </summary>
        public PotState curState;
        /// <summary>
        /// 是否正在倒水
        /// </summary>
        public bool isPouring = false;
        /// <summary>
        /// 当前的操作序号，0为注水状态，1为倒水状态
        /// </summary>
        [Header("当前的操作序号，0为注水状态，1为倒水状态")]
        public int operationIndex = 0;
        /// <summary>
        /// 多少千分比一次
        /// </summary>
        public float COEFFICIENT = 0.001f;
        /// <summary>
        /// 最大水量
        /// </summary>
        public float MAX_LEVEL = 0.9f;
        /// <summary>
        /// 当前含水量
        /// </summary>
        public float curLevel;
        /// <summary>
        /// 当前倒水角度
        /// </summary>
        public float curAngle;
        /// <summary>
        /// 外部组件
        /// </summary>
        public GameObject[] waikes;
        /// <summary>
        /// 内部组件
        /// </summary>
        public GameObject[] Internals;

        /// <summary>
        /// 获取水的每个状态
        /// </summary>
        private LiquidVolume InterLiq1;

        //引用其他组件
        public FloodPot floodPot;

        [SerializeField] private GameObject saWater = null;
        [SerializeField] private GameObject huxinWater = null;
        [SerializeField] private GameObject outWater = null;

        private void Start()
        {
            // Only the first internal part holds the LiquidVolume that every level read and write
            // goes through, so Start must run before Update or any method that touches InterLiq1.
            InterLiq1 = Internals[0].GetComponent<LiquidVolume>();
        }

        private void Update()
        {
            if (operationIndex == 0)
            {
                if (floodPot.isFlooding)
                {
                    AddWater();
                }
                else
                {
                    if (curState == PotState.FullWater)
                    {
                        // After the flood stops at full, the level drains one step per frame from
                        // 0.9 to 0.8 (100 frames at COEFFICIENT 0.001), and then the pot turns
                        // upright.
                        if (InterLiq1.level > 0.8f)
                        {
                            InterLiq1.level -= COEFFICIENT;
                            curLevel = InterLiq1.level;
                        }
                        else
                        {
                            saWater.SetActive(false);
                            curLevel = InterLiq1.level;
                            transform.DOLocalRotate(Vector3.zero, 1.2f);
                            InterLiq1.level = curLevel;
                        }
                    }
                }
            }

            if (operationIndex == 1)
            {
                if (isPouring)
                {
                    // This runs every frame while pouring, so a new 0.5 s tilt tween starts each
                    // frame, and each one that completes calls huw.
                    SetPotRotate(InterLiq1.level);
                    // Filling stays disabled for as long as pouring continues.
                    DGH_Controller.Instance.floodButtonState(false);
                }
                else
                {
                    outWater.SetActive(false);
                    transform.DOLocalRotate(Vector3.zero, 0.6f);
                }
            }
        }

        /// <summary>
        /// 切换完整模型或组件模型
        /// </summary>
        /// <param name="_isShow">True为完整模型，False为组件模型</param>
        public void IsCompletelyShow(bool _isShow, bool _isDan)
        {
            if (_isShow)
            {
                for (int i = 0; i < waikes.Length; i++)
                {
                    waikes[i].SetActive(true);
                }
            }
            else
            {
                waikes[0].SetActive(true);
                waikes[1].SetActive(false);

                if (_isDan)
                {
                    Internals[0].SetActive(true);
                    Internals[1].SetActive(false);
                }
                else
                {
                    for (int i = 0; i < Internals.Length; i++)
                    {
                        Internals[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 设置旋转角度
        /// </summary>
        /// <param name="_level"></param>
        private void SetPotRotate(float _level)
        {
            float angle = 0;
            // A lower level gives a steeper tilt in 10-degree bands: a level of 0.85 gives 5
            // degrees and 0.45 gives 45 degrees. A level exactly on a band edge such as 0.8, at or
            // above 0.9, or at or below 0.2 reaches the else branch and gives 75 degrees.
            if (_level > 0.8f && _level < 0.9f)
            {
                angle = 5f;
            }
            else if (_level > 0.7f && _level < 0.8f)
            {
                angle = 15f;
            }
            else if (_level > 0.6f && _level < 0.7f)
            {
                angle = 25f;
            }
            else if (_level > 0.5f && _level < 0.6f)
            {
                angle = 35f;
            }
            else if (_level > 0.4f && _level < 0.5f)
            {
                angle = 45f;
            }
            else if (_level > 0.3f && _level < 0.4f)
            {
                angle = 55f;
            }
            else if (_level > 0.2f && _level < 0.3f)
            {
                angle = 65f;
            }
            else
            {
                angle = 75f;
            }
            curAngle = angle;

            // The stream turns by the opposite angle, so it counters the pot's tilt.
            outWater.transform.DOLocalRotate(new Vector3(0, 0, -angle), 0.5f);
            // On completion, huw shows the stream and removes one step of water.
            transform.DOLocalRotate(new Vector3(0, 0, angle), 0.5f).OnComplete(huw);
        }

        /// <summary>
        /// 是否开启流水效果
        /// </summary>
        /// <param name="_isOn">bool为true则开启流水的效果 为false则关闭</param>
        public void FlowWaterEffect(bool _isOn, LiquidVolume _liquid)
        {
            if (_isOn)
            {
                _liquid.turbulence1 = 0.5f;
                _liquid.turbulence1 = 0.2f;
            }
            else
            {
                _liquid.turbulence1 = 0;
                _liquid.turbulence1 = 0;
            }
        }

        /// <summary>
        /// 往茶壶倒水操作
        /// </summary>
        public void AddWater()
        {
            huxinWater.SetActive(true);
            FlowWaterEffect(true, InterLiq1);

            //开启内部UI
            Internals[0].SetActive(true);
            Internals[1].SetActive(false);

            //获取当前水量
            InterLiq1.level = curLevel;

            // The flood button stays off until the level reaches 0.2.
            if (curLevel < 0.2f)
            {
                DGH_Controller.Instance.floodButtonState(false);
            }
            else
            {
                DGH_Controller.Instance.floodButtonState(true);
            }

            // Each call adds one step: from empty at COEFFICIENT 0.001, reaching MAX_LEVEL 0.9
            // takes about 900 frames. At that point the level is clamped, the state is marked
            // FullWater and the flood is stopped.
            if (InterLiq1.level < MAX_LEVEL)
            {
                InterLiq1.level += COEFFICIENT;
                curLevel = InterLiq1.level;
                curState = PotState.HalfWater;
            }
            else
            {
                InterLiq1.level = MAX_LEVEL;
                Internals[0].SetActive(true);
                Internals[1].SetActive(true);
                saWater.SetActive(true);

                curLevel = MAX_LEVEL;
                curState = PotState.FullWater;
                // Because curState is already FullWater, StopFloodWater skips its upright rotation
                // and leaves that to the drain branch in Update.
                StopFloodWater();
            }
        }

        /// <summary>
        /// 减水
        /// </summary>
        public void ReduceWater()
        {
            //获取当前水量
            InterLiq1.level = curLevel;

            // Pouring ends at ten steps (0.01 with the default COEFFICIENT); the level then snaps
            // to zero and the pour is stopped.
            if (InterLiq1.level > COEFFICIENT * 10)
            {

                InterLiq1.level -= COEFFICIENT;
                curLevel = InterLiq1.level;
                curState = PotState.HalfWater;
            }
            else
            {
                outWater.SetActive(false);
                InterLiq1.level = 0;
                curLevel = 0;
                curState = PotState.NoWater;
                StopPourWater();
            }
        }

        /// <summary>
        /// 倒水操作
        /// </summary>
        public void FloodWater()
        {
            // Returns to mode 0 and disables both buttons while the pot rises to 0.15 and turns
            // upside down over 1.2 s; the tween callback then starts floodPot.
            operationIndex = 0;
            DGH_Controller.Instance.floodButtonState(false);
            DGH_Controller.Instance.pourButtonState(0, false);
            transform.DOLocalMoveY(0.15f, 1.2f);
            transform.DOLocalRotate(new Vector3(0, 0, -180), 1.2f).OnComplete(hux);
        }

        /// <summary>
        /// 停止倒水
        /// </summary>
        public void StopFloodWater()
        {
            floodPot.StopWater();
            huxinWater.SetActive(false);

            DGH_Controller.Instance.pourButtonState(0, true);
            Internals[1].SetActive(true);

            // A full pot is left tilted here, and Update turns it upright after draining it to
            // 0.8.
            if (curState != PotState.FullWater)
            {
                transform.DOLocalRotate(Vector3.zero, 1.2f);
            }

            InterLiq1.level = curLevel;
        }

        /// <summary>
        /// 往杯子里倒水
        /// </summary>
        public void PourWater()
        {
            // Setting mode 1 makes Update skip the fill branch and start the tilt cycle on the
            // next frame.
            isPouring = true;
            operationIndex = 1;

            DGH_Controller.Instance.pourButtonState(1, true);
        }

        /// <summary>
        /// 停止往杯子里倒水
        /// </summary>
        public void StopPourWater()
        {
            isPouring = false;
            Internals[1].SetActive(false);

            DGH_Controller.Instance.pourButtonState(0, true);
            DGH_Controller.Instance.floodButtonState(true);
        }

        /// <summary>
        /// 重置倒水
        /// </summary>
        public void RestFloodWater()
        {
            // Both stop methods run first for their button and object changes; then every field
            // goes back to empty and mode 0, and the full model is shown.
            StopPourWater();
            StopFloodWater();

            //设置全部参数
            curState = PotState.NoWater;
            curLevel = 0;
            curAngle = 0;
            isPouring = false;
            InterLiq1.level = 0;
            operationIndex = 0;

            IsCompletelyShow(true, false);
            saWater.SetActive(false);
            huxinWater.SetActive(false);
            outWater.SetActive(false);
        }

        #region Action方法
        /// <summary>
        /// Runs each time a tilt tween completes.
        /// </summary>
        private void huw()
        {
            outWater.SetActive(true);
            ReduceWater();
        }

        private void hux()
        {
            floodPot.FloodWater();
        }
        #endregion
    }
}

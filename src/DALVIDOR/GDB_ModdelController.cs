/*
 * Animates a cup model with two liquid volumes. WaterFlooding tilts a pot in and sets isFlooding;
 * Update then raises both levels each frame until the cup is full, drains them in stages and
 * re-arms pouring. StopWaterFlooding withdraws the pot and stores the level reached in curHeight
 * so the next pour resumes there, while RestFloodWater clears everything. Button and text changes
 * go out through two delegates called without null checks, so both need subscribers before pouring
 * starts.
 */
using DG.Tweening;
using UnityEngine;

namespace DALVIDOR {
    public class GDB_ModdelController : MonoBehaviour {
        public static GDB_ModdelController Instance;
        [SerializeField]
        GameObject[] baizis;
        [SerializeField]
        GameObject[] neidans;
        [SerializeField]
        GameObject pot;
        [SerializeField]
        GameObject floodPot;
        [SerializeField]
        GameObject inWater;
        [SerializeField]
        GameObject saWater;

        public float curHeight;

        /// <summary>
        /// Level change applied per frame, not per second, in every stage of Update.
        /// </summary>
        public float increaseWaterSpeed;

        public bool isFlooding; //是否正在加水
        /// <summary>
        /// True whenever pouring may start; cleared once WaterFlooding's tweens finish and liquid
        /// begins to flow.
        /// </summary>
        public bool isFlood = true;
        /// <summary>
        /// True from the moment the cup is full until the drain finishes.
        /// </summary>
        public bool isFullWater;

        LiquidVolumeFX.LiquidVolume dan1;
        LiquidVolumeFX.LiquidVolume dan2;

        ModelZoom modelZoom;

        public FloodButtonState floodButtonState;
        public DeSetPrincipleText setPrincipleText;

        void Awake() {
            if (Instance == null) {
                Instance = this;
            }
        }

        void Start() {
            // The liquid methods read dan1 and dan2, so this must have run before pouring or
            // resetting.
            modelZoom = pot.GetComponent<ModelZoom>();
            dan1 = neidans[0].GetComponent<LiquidVolumeFX.LiquidVolume>();
            dan2 = neidans[1].GetComponent<LiquidVolumeFX.LiquidVolume>();
        }

        void Update() {
            if (isFlooding) {
                // Both levels rise from curHeight: dan2 stops at .52, and dan1 reaching .65 ends
                // the pour. With speed 0.01 from 0, that takes about 65 frames.
                if (dan2.level < .52f) {
                    dan2.level += increaseWaterSpeed;
                }

                if (dan1.level < .65f) {
                    dan1.level += increaseWaterSpeed;
                } else {
                    isFlooding = false;
                    StopWaterFlooding();
                    isFullWater = true;
                    floodButtonState(false);
                    setPrincipleText(2);
                }
            } else if (isFullWater) {
                if (dan1.level > .12f) {
                    dan1.level -= increaseWaterSpeed;
                    saWater.SetActive(true);
                } else {
                    // Makes the next pour start from the drained level instead of 0.
                    curHeight = dan1.level;
                    if (dan2.level > .49f) {
                        dan2.level -= increaseWaterSpeed;
                    } else {
                        saWater.SetActive(false);
                        if (dan2.level > .01f) {
                            dan2.level -= 5 * increaseWaterSpeed;
                        } else {
                            isFullWater = false;
                            dan1.level = 0.12f;
                            floodButtonState(true);
                            isFlood = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 初始化模型：
        /// </summary>
        public void InitModel() {
            IsCompletelyShow(true, false);
        }

        /// <summary>
        /// The flood button is off while the pot slides in and tilts and comes back on as the
        /// liquid starts; isFlooding is set only after both tweens complete.
        /// </summary>
        public void WaterFlooding() {
            floodButtonState(false);
            floodPot.SetActive(true);

            floodPot.transform.DOLocalMoveX(0.4f, 0.6f).OnComplete(() => {

                floodPot.transform.DOLocalRotate(new Vector3(0, -180, -30), 0.6f).OnComplete(() => {
                    floodButtonState(true);

                    inWater.SetActive(true);
                    isFlood = false;

                    // Both liquids start from the stored height, so a resumed pour continues where
                    // StopWaterFlooding left off.
                    dan1.level = curHeight;
                    dan2.level = curHeight;
                    isFlooding = true;
                });
            });
        }


        /// <summary>
        /// Hides the liquid objects, zeroes every level and flag, and tweens the cup and the pot
        /// back to their rest poses.
        /// </summary>
        public void RestFloodWater() {
            for (int i = 0; i < neidans.Length; i++) {
                neidans[i].SetActive(false);
            }
            curHeight = 0;
            isFlood = true;
            isFlooding = false;
            isFullWater = false;
            dan1.level = 0;
            dan2.level = 0;
            inWater.SetActive(false);
            saWater.SetActive(false);
            floodPot.SetActive(false);

            floodButtonState(true);

            pot.transform.DOLocalMoveY(0, 0.2f);
            floodPot.transform.DOLocalRotate(new Vector3(0, -180, 0), 0.2f).OnComplete(() => {
                floodPot.transform.DOLocalMoveX(2f, 0.5f);
            });
        }

        /// <summary>
        /// Re-enables the button only when the cup isn't full; a full cup gets it back from Update
        /// at the end of the drain.
        /// </summary>
        public void StopWaterFlooding() {
            inWater.SetActive(false);

            floodPot.transform.DOLocalRotate(new Vector3(0, -180, 0), 0.5f).OnComplete(() => {
                floodPot.transform.DOLocalMoveX(2f, 0.5f).OnComplete(() => {
                    if (!isFullWater) {
                        floodButtonState(true);
                    }
                    floodPot.SetActive(false);
                    isFlood = true;
                    isFlooding = false;
                    // Saved once the pot has left, about one second after the stream hid.
                    curHeight = dan1.level;
                });
            });
        }

        public void SetModelRotate(float _angle, float _offsetY = 0f) {
            // Sets an absolute world rotation about Y, replacing the previous one, and tweens the
            // local height to _offsetY.
            pot.transform.rotation = Quaternion.AngleAxis(_angle, new Vector3(0, 1, 0));
            pot.transform.DOLocalMoveY(_offsetY, 0.2f);
        }


        /// <summary>
        /// True shows every baizis entry; false shows baizis[0] and hides baizis[1]. neidans[0] and
        /// [1] are shown when _neidan is true, and all neidans are hidden otherwise.
        /// </summary>
        public void IsCompletelyShow(bool _isShow, bool _neidan = false) {
            if (_isShow) {
                for (int i = 0; i < baizis.Length; i++) {
                    baizis[i].SetActive(true);
                }
            } else {
                baizis[0].SetActive(true);
                baizis[1].SetActive(false);
            }
            if (_neidan) {
                neidans[0].SetActive(true);
                neidans[1].SetActive(true);
            } else {
                for (int i = 0; i < neidans.Length; i++) {
                    neidans[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Sets ModelZoom's isCheck and tweens the cup to a uniform _scale over 0.2 seconds.
        /// </summary>
        public void IsOnModelZoom(bool _isFlag, float _scale = 1f) {
            modelZoom.isCheck = _isFlag;
            pot.transform.DOScale(_scale, 0.2f);
        }

        public delegate void FloodButtonState(bool _isOn);
        public delegate void DeSetPrincipleText(int _index);
    }
}

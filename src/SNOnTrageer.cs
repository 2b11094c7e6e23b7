/*
 * Serves as the drop target for spoon pieces. On entry, a piece is marked finished and the
 * previously shown piece is hidden. That piece's button is enabled again, SNPlaneController is
 * told which spoon arrived, and the new piece's button is remembered. Xianshi then shows the text
 * for the chosen spoon and tweens the last entered piece to Pos. The last step is a RotationGame
 * call whose flag is true for cases 2 and 4 and false for 1 and 3.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SNOnTrageer : MonoBehaviour
{
    public Transform Pos;

    /// <summary>
    /// The piece that last entered; Xianshi animates it, so a piece must have entered first.
    /// </summary>
    SNDrag Drag;

    public ZENNOTIA.SNMainUI SnMainUI;

    /// <summary>
    /// The piece currently shown at Pos, hidden when another piece arrives.
    /// </summary>
    public GameObject Game_Xianshi;

    /// <summary>
    /// Button of the piece last placed, enabled again when a different piece arrives.
    /// </summary>
    public Button Btn_Xianshi;
    /// <summary>
    /// 碰撞
    /// </summary>
    /// <param name="other"></param>
    public void OnTriggerEnter(Collider other)
    {
        // Clearing IsPlay here makes SNDrag.EndDrag leave this piece where it is.
        Drag = other.GetComponent<SNDrag>();
        Drag.IsPlay = false;
        Drag.isFinish = true;

        // The four name checks share the same steps and differ only in the spoon type passed. A
        // name matching none still marks the piece finished but reports nothing.
        if (other.name == "shaozi_1")
        {
            if (Game_Xianshi != null)
            {
                Game_Xianshi.SetActive(false);
            }

            if (Btn_Xianshi!=null)
            {
                Btn_Xianshi.interactable = true;
            }

            SN.SNPlaneController.Instance.OnEndDragChangedColor(true, SN.PlaneType.长柄勺子);
            // Stored after the previous button is enabled again, so the previous piece's button is
            // the one restored, not this one's.
            Btn_Xianshi = Drag.Image;
        }

        if (other.name == "shaozi_3")
        {
            if (Game_Xianshi != null)
            {
                Game_Xianshi.SetActive(false);
            }

            if (Btn_Xianshi != null)
            {
                Btn_Xianshi.interactable = true;
            }

            SN.SNPlaneController.Instance.OnEndDragChangedColor(true, SN.PlaneType.平底勺子);
            Btn_Xianshi = Drag.Image;
        }

        if (other.name == "shaozi_4")
        {
            if (Game_Xianshi != null)
            {
                Game_Xianshi.SetActive(false);
            }

            if (Btn_Xianshi != null)
            {
                Btn_Xianshi.interactable = true;
            }

            SN.SNPlaneController.Instance.OnEndDragChangedColor(true, SN.PlaneType.王振泽先生复原司南);
            Btn_Xianshi = Drag.Image;
        }

        if (other.name == "shaozi_2")
        {
            if (Game_Xianshi != null)
            {
                Game_Xianshi.SetActive(false);
            }

            if (Btn_Xianshi != null)
            {
                Btn_Xianshi.interactable = true;
            }

            SN.SNPlaneController.Instance.OnEndDragChangedColor(true, SN.PlaneType.直柄无勺池小勺);
            Btn_Xianshi = Drag.Image;
        }

    }

    /// <summary>
    /// Only Index 1 to 4 set text and move the piece; any other value just calls Zuzhuang(false).
    /// </summary>
    public void Xianshi(int Index)
    {
        SnMainUI.Zuzhuang(false);
        switch (Index)
        {
            case 1:
                SnMainUI.Text_Xiaoyouxi.text = "　　汉代长柄勺的勺柄过长，无法稳定放置在罗盘上，且很难打磨制作。";
                // The piece moves to Pos in 0.5 s, tilts to -5° and then 5° (0.2 s each), then
                // tips to -70° while its local y drops to -0.135 over 0.3 s. RotationGame(false)
                // runs after the drop.
                Drag.transform.DOMove(Pos.position, 0.5f).OnComplete(() =>
                {
                    Drag.transform.DORotate(new Vector3(0, 0, -5), 0.2f).OnComplete(() =>
                    {
                        Drag.transform.DORotate(new Vector3(0, 0, 5), 0.2f).OnComplete(() =>
                        {
                            Drag.transform.DORotate(new Vector3(0, 0, -70), 0.3f);
                            Drag.transform.DOLocalMoveY(-0.135f, 0.3f).OnComplete(() =>
                            {
                                ZENNOTIA.SNModelManager.Instance.RotationGame(false);
                            });
                            // Set only after the wobble ends, whereas cases 2 to 4 set it right
                            // away.
                            Game_Xianshi = Drag.gameObject;
                        });

                    });

                });
                break;
            case 2:
                SnMainUI.Text_Xiaoyouxi.text = "　　这是现代科学家在王振铎先生的基础上改进的“直柄无勺池小勺”，解决了磁勺容易消磁的问题。";
                Drag.transform.DOMove(Pos.position, 0.5f).OnComplete(() =>
                {
                    ZENNOTIA.SNModelManager.Instance.RotationGame(true);
                });
                Game_Xianshi = Drag.gameObject;
                break;
            case 3:
                SnMainUI.Text_Xiaoyouxi.text = "　　汉代平底勺子放置十分稳定，但其巨大的摩擦力会影响指向准确性。";
                Drag.transform.DOMove(Pos.position, 0.5f).OnComplete(() =>
                {
                    ZENNOTIA.SNModelManager.Instance.RotationGame(false);
                });
                Game_Xianshi = Drag.gameObject;
                break;
            case 4:
                SnMainUI.Text_Xiaoyouxi.text = "　　这也是王振铎先生复原司南时选择的勺子形状，它比较优美，但是在制作过程中很容易消磁，影响使用寿命。";
                Drag.transform.DOMove(Pos.position, 0.5f).OnComplete(() =>
                {
                    ZENNOTIA.SNModelManager.Instance.RotationGame(true);
                });
                Game_Xianshi = Drag.gameObject;
                break;
        }

    }
}

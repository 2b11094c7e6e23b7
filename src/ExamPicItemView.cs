/*
 * Shows one picture answer option, wires its button to report the choice, and restores the marked
 * state when an answered question is replayed. ExamPicOptionView calls preinit on every item, then
 * init for each option. It passes in the outer listener plus its own callback, which locks all
 * options after a pick.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ExamPicItemView : MonoBehaviour
{
    public Image itemView;
    public Text itemText;

    public Button button;

    public ExamOptionStateController stateController;

    bool isright = false;

    bool isInit = false;

    private Action<int, int, bool, string> mclickListener;
    private Action mclickedListener;
    private optionItem mdata;
    public void initListener()
    {
        // init runs again for every question on the same item, so this guard keeps click from
        // being added more than once.
        if (!isInit)
        {
            button.onClick.AddListener(click);
            isInit = true;
        }
    }
    
    private void click()
    {
        if (isright)
        {
            stateController.checkRight(true);
        }
        else
        {
            stateController.checkError();
        }
        button.interactable = false;

        if (mclickListener!=null)
        {
            // Reports question id, option id, correctness and option letter, with the ids cast to
            // int, before the parent callback locks the other options.
            mclickListener((int)mdata.questionid,(int)mdata.id,isright,mdata.xuanxiang);
        }

        if (mclickedListener!=null)
        {
            mclickedListener();
        }
    }
    public void init(optionItem data, Action<int, int, bool, string> clickListener, Action clickedListener,bool replay,int checkedid)
    {
        mdata = data;
        // The image is hidden until its sprite loads; the load callback then fades it in over 0.5
        // s.
        itemView.DOFade(0, 0);
        mclickListener = clickListener;
        mclickedListener = clickedListener;
        // In replay the button stays as preinit left it, non-interactive, so a replayed answer
        // cannot be changed.
        if (!replay)
        {
            button.interactable = true;
        }

        isright = data.isrightChose;
        initListener();
        stateController.reset();
        SpriteCacheUtils
            .getSpriteCache()
            .load(data.imgUrl,itemView, s =>
            {
                itemView.DOFade(1, 0.5f);
            });
        itemText.text = data.xuanxiang+"."+ data.content;
        // In replay, the option whose id equals checkedid is shown raised as right or wrong. Of
        // the rest, only the correct option is marked, and it stays flat.
        if (replay)
        {
            if (checkedid==data.id)
            {
                if (isright)
                {
                    stateController.checkRight(true);
                }
                else
                {
                    stateController.checkError();
                }
            }
            else
            {
                if (isright)
                {
                    stateController.checkRight(false);
                }
            }
        }
    }

    public void preinit()
    {
        button.interactable = false;
        isright = false;
        stateController.reset();
        itemText.text = "";
        itemView.sprite = null;
    }

    public void userHasChecked()
    {
        button.interactable = false;
        if (isright)
        {
            stateController.checkRight(false);
        }
    }
}

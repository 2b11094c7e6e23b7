/*
 * Shows one text answer option as a letter and its content. A click marks it right or wrong,
 * disables it and reports the choice, and replay restores the earlier pick. ExamTextOptionView
 * calls preinit on every item, then init for each option.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExamTextItemView : MonoBehaviour
{
    public Text xuanxiangText;

    public Text daanText;

    public Button button;

    public ExamOptionStateController stateController;

    bool isright = false;

    bool isInit = false;

    private Action<int, int, bool, string> mclickListener;
    private Action mclickedListener;
    private optionItem mdata;

    public void initListener()
    {
        // init is called again for each question on the same item, so the click handler is added
        // only on the first call.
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
            // The default argument raises the picked option and shows the shadow sprite.
            stateController.checkRight();
        }
        else
        {
            stateController.checkError();
        }
        button.interactable = false;

        if (mclickListener!=null)
        {
            mclickListener((int)mdata.questionid,(int)mdata.id,isright,mdata.xuanxiang);
        }

        if (mclickedListener!=null)
        {
            mclickedListener();
        }
    }

    public void init(optionItem data, Action<int, int, bool, string> clickListener, Action clickedListener,bool replay,int checkedid)
    {
        mclickListener = clickListener;
        mclickedListener = clickedListener;
        mdata = data;
        // Only a fresh question enables the button; in replay it stays disabled from preinit.
        if (!replay)
        {
            button.interactable = true;    
        }
        
        isright = data.isrightChose;
        initListener();
        stateController.reset();
        xuanxiangText.text = data.xuanxiang+".";
        daanText.text = data.content;
        if (replay)
        {
            // In replay, the option matching checkedid shows the earlier answer raised. Among the
            // rest, only the correct one is marked, without moving.
            if (checkedid==data.id)
            {
                if (isright)
                {
                    stateController.checkRight();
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
        xuanxiangText.text = "";
        daanText.text = "";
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

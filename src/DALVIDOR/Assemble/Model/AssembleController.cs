/*
 * Coordinates the assembly parts. UI drag events call StartDrag and EndDrag, which pause the
 * model's LeanTouchRotateX, pick the part by name and let it snap. Installed parts are kept on a
 * stack, so StepRevoke undoes the latest part and AllRevoke undoes all of them. After each snap,
 * stepAssembleEvent runs, or, when every part is installed, all parts are removed and
 * assembleCompleted runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DALVIDOR.Assemble.Model
{
    public class AssembleController : MonoBehaviour, IAssemble
    {
        [SerializeField]
        GameObject mainModel;

        [SerializeField]
        /// <summary>
        /// 模型的自动旋转组件
        /// </summary>
        [Header("模型的旋转组件：")]
        LeanTouchRotateX rotateX;





        /// <summary>
        /// 当前正在组装的目标模型
        /// </summary> 
        [Header("当前正在组装的模型组件：")]
        public AssembleComponent curAssModel;


        /// <summary>
        /// 需要组装的模型组件
        /// </summary>
        [Header("需要组装的模型组件：")]
        public AssembleComponent[] assembleModels;


        /// <summary>
        /// 模型的起始位置
        /// </summary>
        [Header("组装模型组件开始所在的根节点：")]
        public Transform modelStartPos;





        public  Stack<AssembleComponent> assCompletedModels ;

        /// <summary>
        /// 完成组装之后执行的方法
        /// </summary>
        public System.Action assembleCompleted;

        /// <summary>
        /// 步骤组装之后执行的方法
        /// </summary>
        public System.Action stepAssembleEvent;

        public static AssembleController Instance;
        private void Awake()
        {
            // Only the first controller to run Awake becomes Instance; later ones leave it
            // unchanged.
            if (Instance == null)
            {
                Instance = this;
            }
        }


        private void Start()
        {
            // When mainModel is set, its LeanTouchRotateX replaces the one assigned in the
            // inspector.
            if (mainModel != null)
            {
                rotateX = mainModel.GetComponent<LeanTouchRotateX>();
            }
            assCompletedModels = new Stack<AssembleComponent>();
        }

        /// <summary>
        /// 当前拖动成功的组装部件
        /// </summary>
        /// <param name="_model"></param>
        public  void AddModelToStack(AssembleComponent _model)
        {
            if (assCompletedModels == null)
            {
                assCompletedModels = new Stack<AssembleComponent>(); 
            }
            // Duplicates are skipped, so a part is on the stack at most once.
            if (!assCompletedModels.Contains(_model))
            {
                assCompletedModels.Push(_model);
            }
        }

        /// <summary>
        /// 按步骤进行撤回
        /// </summary>
        public void StepRevoke()
        {
            if (assCompletedModels != null)
            {
                if (assCompletedModels.Count < 1)
                    return;

            }
            // Pops the part installed most recently; an empty stack has already returned above.
            AssembleComponent assembleComponent = assCompletedModels.Pop();
            RemoveItem(assembleComponent, modelStartPos);
        }

        /// <summary>
        /// 一次性撤回所有
        /// </summary>
        public void AllRevoke()
        {
            if (this.assCompletedModels != null)
            {
                if (this.assCompletedModels.Count < 1)
                    return;
            }
            // The stack is emptied once every part has been removed.
            foreach (var stepModel in this.assCompletedModels)
            {
                RemoveItem(stepModel, modelStartPos);
            }
            this.assCompletedModels.Clear();
        }

        /// <summary>
        /// 获取最后一个添加的零件
        /// </summary>
        /// <returns></returns>
        public AssembleComponent GetLastModel()
        {
            if (assCompletedModels == null || assCompletedModels.Count < 1)
                return null;
            // Pop removes the part from the stack, so a later revoke will not undo it.
            return assCompletedModels.Pop();
        }
        /// <summary>
        /// 判断所有的待组装的部件是否组装完成
        /// </summary>
        /// <returns>是否全部组装完成</returns>
        public bool AllModelCompleted()
        {
            // With an empty assembleModels array, the result is true.
            bool allInstalled = true;
            for (int i = 0; i < assembleModels.Length; i++)
            {
                if (!assembleModels[i].isinstall)
                {
                    allInstalled = false;
                }
            }
            return allInstalled;
        }

        /// <summary>
        /// 组装释放的时候执行步骤
        /// </summary>
        public void EndDrag()
        {
            // Rotation comes back on when the drag ends, whether or not the part snaps.
            rotateX.enabled = true;
            if (curAssModel != null)
            {
                // The callback runs only when the part snapped into place, because a part that
                // resets never calls it.
                curAssModel.EndDrag(() =>
                {
                    //是否所有对象都安装成功
                    if (AllModelCompleted())
                    {
                        OnFinished();
                    }
                    else
                    {
                        //执行UI回调
                        if (stepAssembleEvent != null)
                        {
                            stepAssembleEvent();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 组装完成的时候，如果全部组装完成，会执行一个方法
        /// </summary>
        public void OnFinished()
        {
            //移除
            RemoveAllItem();
            // RemoveAllItem has cleared isinstall on every part and shown every target, so
            // AllModelCompleted is false afterwards.
            if (assembleCompleted != null)
            {
                assembleCompleted();
            }
        }

        /// <summary>
        /// 移除某个零件
        /// </summary>
        /// <param name="_model"></param>
        /// <param name="_tran"></param>
        public  void RemoveItem(AssembleComponent _model, Transform _tran)
        {
            _model.RemoveModel(_tran);
        }

        /// <summary>
        /// 移除所有零件
        /// </summary>
        public void RemoveAllItem()
        {
            for (int i = 0; i < assembleModels.Length; i++)
            {
                assembleModels[i].RemoveModel(modelStartPos);
            }
        }

        public void ResetModelData()
        {
            this.RemoveAllItem();
            // Unlike OnFinished, this also empties the stack, so no removed part can be revoked
            // again.
            this.assCompletedModels.Clear();

        }

        /// <summary>
        /// 拖拽零件开始
        /// </summary>
        /// <param name="_modelName"></param>
        public  void StartDrag(string _modelName)
        {
            rotateX.enabled = false;
            //在需要组装的模型组件中查找目标模型
            for (int i = 0; i < assembleModels.Length; i++)
            {
                // Every part with a matching name starts dragging, and the last one found becomes
                // curAssModel; with no match, curAssModel keeps its earlier value.
                if (assembleModels[i].modelName == _modelName)
                {
                    assembleModels[i].StartDrag();
                    curAssModel = assembleModels[i];
                }
            }
        }
    }
}

/*
 * Runs a panel whose two buttons act as an exclusive pair of toggles. Each button's BG child grows
 * in when its flag turns on and shrinks away when it turns off. Turning one button on turns the
 * other off, though both may be off at once. OnStart finds the buttons and their BG children,
 * wires the clicks and hides the panel, and InitPanel restores Btn1 on and Btn2 off without
 * animation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
using MaskableGraphic = UnityEngine.UI.MaskableGraphic;

namespace DRASALOR.App{
public class MathIIOperatePanel : PhysicsUIBase {

        /// <summary>
        /// Each flag stays in step with its BG scale: 1 when on, 0 when off.
        /// </summary>
        private bool _Btn1Flag = true;
        private bool _Btn2Flag = false;

        private Button _Btn1;
        private Button _Btn2;

        private Transform _Btn1Bg;
        private Transform _Btn2Bg;

        public override void InitPanel(params object[] objs) {
            DOKill ( _Btn1Bg );
            DOKill ( _Btn2Bg );
            _Btn1Flag = true;
            _Btn2Flag = false;
            SetScale ( _Btn1Bg , Vector3.one );
            SetScale ( _Btn2Bg , Vector3.zero );
            SetObjActive ( _Btn1 , true );
            SetObjActive ( _Btn2 , true );
        }

        protected override void OnStart() {
            _Btn1 = this.GetAssignChildT<Button>("Btn1",true);
            _Btn2 = this.GetAssignChildT<Button>("Btn2",true);
            if(_Btn1) {_Btn1Bg = this._Btn1.transform.GetAssignChild("BG" );}
            if(_Btn2) {_Btn2Bg = this._Btn2.transform.GetAssignChild("BG" );}
            // The BG tween is cleared before a new one starts, so fast clicks never leave two
            // scales running; turning on restarts from scale 0 so the OutBack grow always plays in
            // full.
            AddBtnClickEvent ( _Btn1 , ( ) => {
                _Btn1Flag = !_Btn1Flag;
                DOKill ( _Btn1Bg );
                if ( _Btn1Flag ) {
                    SetScale ( _Btn1Bg , Vector3.zero );
                    DOScale ( _Btn1Bg , 1 , 0.4f ).SetEase( Ease.OutBack );
                    // Turning Btn1 on forces Btn2 off; turning Btn1 off leaves Btn2 untouched.
                    if ( _Btn2Flag ) {
                        _Btn2Flag = false;
                        DOKill ( _Btn2Bg );
                        DOScale ( _Btn2Bg , 0 , 0.4f ).SetEase( Ease.InBack );
                    }
                } else {
                    DOScale ( _Btn1Bg , 0 , 0.4f ).SetEase( Ease.InBack );
                }
            } );
            AddBtnClickEvent ( _Btn2 , ( ) => {
                _Btn2Flag = !_Btn2Flag;
                DOKill ( _Btn2Bg );
                if ( _Btn2Flag ) {
                    SetScale ( _Btn2Bg , Vector3.zero );
                    DOScale ( _Btn2Bg , 1 , 0.4f ).SetEase( Ease.OutBack );
                    // Mirrors Btn1: turning Btn2 on forces Btn1 off.
                    if ( _Btn1Flag ) {
                        _Btn1Flag = false;
                        DOKill ( _Btn1Bg );
                        DOScale ( _Btn1Bg , 0 , 0.4f ).SetEase( Ease.InBack );
                    }
                } else {
                    DOScale ( _Btn2Bg , 0 , 0.4f ).SetEase( Ease.InBack );
                }
            } );
            SetActive(false);
        }
    }
}

/*
 * Single-button form of the toggle panel: a click flips Btn1's flag and grows or shrinks its BG
 * child, InitPanel restores it to on at full scale, and OnStart wires the click and hides the
 * panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
using MaskableGraphic = UnityEngine.UI.MaskableGraphic;

namespace DRASALOR.App{
public class MathOperatePanel : PhysicsUIBase {

        private bool _Btn1Flag = true;
        
        private Button _Btn1;
        
        private Transform _Btn1Bg;

        public override void InitPanel(params object[] objs) {
            DOKill ( _Btn1Bg );
            _Btn1Flag = true;
            SetScale ( _Btn1Bg , Vector3.one );
            SetObjActive ( _Btn1 , true );
        }

        protected override void OnStart() {
            _Btn1 = this.GetAssignChildT<Button>("Btn1",true);
            if(_Btn1) {_Btn1Bg = this._Btn1.transform.GetAssignChild("BG" );}
            AddBtnClickEvent( _Btn1 , ( ) => {
                _Btn1Flag = !_Btn1Flag;
                DOKill ( _Btn1Bg );
                // Turning on resets to scale 0 first so the grow always starts from nothing;
                // turning off shrinks from the current scale.
                if ( _Btn1Flag ) {
                    SetScale ( _Btn1Bg , Vector3.zero );
                    DOScale ( _Btn1Bg , 1 , 0.4f ).SetEase( Ease.OutBack );
                } else {
                    DOScale ( _Btn1Bg , 0 , 0.4f ).SetEase( Ease.InBack );
                }
            } );
            SetActive(false);
        }
    }
}

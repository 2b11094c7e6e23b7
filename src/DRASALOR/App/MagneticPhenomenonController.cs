/*
 * Runs a scene with a character model and a test area where draggable pieces and a set of clips
 * are laid out. OnStart gathers the test children, three PhysicsResetModel pieces and the renderer
 * whose material swaps between normal and replace. It also gathers two index-matched arrays: the
 * clips and their target positions. SetClipsPos runs on start, in InitCharacter and before most
 * App steps, putting each clip back under the clips parent at its matching position. Entering a
 * state resets this shared state and then chooses which pieces are visible. App progress 1 swaps
 * the single piece for a pair.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class MagneticPhenomenonController : PhysicsCharacterBase
    {
        /// <summary>
        /// Material for the magnet renderer in the starting state; replace is assigned from Concept
        /// progress 1 onward and when returning from App.
        /// </summary>
        [DRASALOR.Core.Foldout("MagneticPhenomenton Params", true)]
        public Material normal;
        public Material replace;
        MeshRenderer _CiTieMeshRenderer;
        Transform _Test;
        Transform _Clip;
        PhysicsResetModel _CiTieReset;
        PhysicsResetModel _CiTieReset1;
        PhysicsResetModel _CiTieReset2;
        /// <summary>
        /// _Pos and _Clips are paired by index, so clip i is moved to position i.
        /// </summary>
        Transform[] _Pos;
        Transform[] _Clips;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Going back to the first Concept step hides the tag panel and restores
                        // the normal material. It then jumps step1 to its end with normalized time
                        // 1, so step2 starts from that final pose.
                        case 0:
                            CloseUIView(UIPanelName.TagPanel);
                            SetSharedMaterial(_CiTieMeshRenderer, normal);
                            PlayAnim("step1", 0, true);
                            SetAnimNormalizedTime("step1", 1);
                            PlayAnim("step2");
                            break;
                        case 1:
                            PlayAnim("step3");
                            OpenUIView(UIPanelName.TagPanel);
                            break;
                        case 2:
                            // Coming back from App puts the clips back and shows the character
                            // instead of the test area. It keeps the replace material that the
                            // later Concept steps use.
                            SetClipsPos();
                            SetSharedMaterial(_CiTieMeshRenderer, replace);
                            PlayAnim("step4");
                            SetObjActive(m_Character, true);
                            SetObjActive(_Test, false);
                            break;
                    }
                    break;
                case BtnState.App:
                    switch (progress)
                    {
                        case 0:
                            // Back from the two-piece layout to the single piece: the pair is
                            // hidden, drag and the clips are shown, and drag is reset.
                            SetClipsPos();
                            SetObjActive(_CiTieReset1, false);
                            SetObjActive(_CiTieReset2, false);
                            SetObjActive(_CiTieReset, true);
                            SetObjActive(_Clip, true);
                            if (_CiTieReset)
                            {
                                _CiTieReset.ResetModel();
                            }
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1", 0, true);
                            SetAnimNormalizedTime("step1", 1);
                            PlayAnim("step2");
                            break;
                        case 1:
                            // Forward from progress 1 switches to the replace material and shows
                            // the tag panel; right progress 2 closes the panel again.
                            SetSharedMaterial(_CiTieMeshRenderer, replace);
                            PlayAnim("step3", 1, true);
                            OpenUIView(UIPanelName.TagPanel);
                            break;
                        case 2:
                            PlayAnim("step4");
                            CloseUIView(UIPanelName.TagPanel);
                            break;
                    }
                    break;
                case BtnState.App:
                    switch (progress)
                    {
                        case 0:
                            // The first App step swaps the character for the test area and
                            // restores the clips and the single reset piece.
                            SetClipsPos();
                            SetObjActive(m_Character, false);
                            SetObjActive(_CiTieReset, true);
                            SetObjActive(_Test, true);
                            if (_CiTieReset)
                            {
                                _CiTieReset.ResetModel();
                            }
                            break;
                        case 1:
                            // The second App step removes the clips and the single piece, then
                            // shows and resets both pieces of the pair.
                            SetObjActive(_Clip, false);
                            SetObjActive(_CiTieReset, false);
                            SetObjActive(_CiTieReset1, true);
                            SetObjActive(_CiTieReset2, true);
                            if (_CiTieReset1)
                            {
                                _CiTieReset1.ResetModel();
                            }
                            if (_CiTieReset2)
                            {
                                _CiTieReset2.ResetModel();
                                // After its reset, drag2 gets a random local Y rotation of 0 or
                                // 180 degrees, so each visit may start it facing either way.
                                _CiTieReset2.transform.localEulerAngles = new Vector3(0, UnityTool.RandomBool ? 0 : 180, 0);
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared reset called by every state entry: closes the tag panel, restores the normal
        /// material, returns the clips and resets each assigned piece. Which objects are visible is
        /// left to the caller.
        /// </summary>
        public override void InitCharacter()
        {
            CloseUIView(UIPanelName.TagPanel);
            SetSharedMaterial(_CiTieMeshRenderer, normal);
            SetClipsPos();
            if (_CiTieReset)
            {
                _CiTieReset.ResetModel();
            }

            if (_CiTieReset1)
            {
                _CiTieReset1.ResetModel();
            }

            if (_CiTieReset2)
            {
                _CiTieReset2.ResetModel();
            }
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(_CiTieReset1, false);
            SetObjActive(_CiTieReset2, false);
            SetObjActive(_Test, false);
            SetObjActive(m_Character, true);
            SetObjActive(_Clip, true);
            SetObjActive(_CiTieReset, true);
            // Restarts step1 from the beginning rather than continuing from wherever it was left.
            ResetAnim("step1");
            PlayAnim("step1", 0.2f, true);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(_CiTieReset1, false);
            SetObjActive(_CiTieReset2, false);
            SetObjActive(_Test, false);
            SetObjActive(m_Character, true);
            SetObjActive(_Clip, true);
            SetObjActive(_CiTieReset, true);
            // Same jump to the end of step1 as left Concept progress 0, so Concept opens on step2
            // from the step1 end pose.
            PlayAnim("step1", 0, true);
            SetAnimNormalizedTime("step1", 1);
            PlayAnim("step2");
        }

        /// <summary>
        /// Shows only the test area, the clips and the single piece; InitCharacter has already
        /// reset all three pieces.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(m_Character, false);
            SetObjActive(_CiTieReset1, false);
            SetObjActive(_CiTieReset2, false);
            SetObjActive(_Test, true);
            SetObjActive(_Clip, true);
            SetObjActive(_CiTieReset, true);
        }

        protected override void OpenAnim()
        {
            PlayAnim("step1", 0.2f);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            _Test = GetAssignChild("test");
            _Clip = GetAssignChild(_Test, "clips");
            // drag, drag1 and drag2 are the single piece and the pair used by the App steps.
            _CiTieReset = this.GetAssignChildT<PhysicsResetModel>(_Test, "drag", true);
            _CiTieReset1 = this.GetAssignChildT<PhysicsResetModel>(_Test, "drag1", true);
            _CiTieReset2 = this.GetAssignChildT<PhysicsResetModel>(_Test, "drag2", true);
            _CiTieMeshRenderer=this.FindChildT<MeshRenderer>("character/tiaoxongcitie/tiaoxingcitie");
            // Children of test/pos give the target positions and children of clips give the clips;
            // SetClipsPos needs both arrays to have the same length.
            _Pos = GetLinealChild(GetAssignChild(_Test, "pos"));
            _Clips = GetLinealChild(_Clip);
            SetClipsPos();
            // step2 is assigned to layer 1, apart from step1.
            SetAnimLayer("step2",1);
            SetSharedMaterial(_CiTieMeshRenderer, normal);
            SetObjActive(_Test, false);
            SetObjActive(_CiTieReset1, false);
            SetObjActive(_CiTieReset2, false);
        }

        /// <summary>
        /// Moves each clip back under the clips parent and onto the world position of the position
        /// transform at the same index. Nothing moves if either array is null or empty or if their
        /// lengths differ; for example, 4 clips with 3 positions leaves every clip where it is. A
        /// missing clip entry is skipped.
        /// </summary>
        void SetClipsPos()
        {
            if (!_Clips.IsNullOrEmpty() && !_Pos.IsNullOrEmpty() && _Clips.Length == _Pos.Length)
            {
                for (int i = 0; i < _Clips.Length; i++)
                {
                    if (_Clip && _Clips[i])
                    {
                        _Clips[i].parent = _Clip;
                        _Clips[i].position = _Pos[i].position;
                    }
                }
            }
        }
    }
}

/*
 * Switches the scene between animation steps and a physics mode in which two QuickDrag objects can
 * be moved. OnStart and InitCharacter both put the scene in the locked state: drags, reset
 * components and colliders disabled, rigidbodies kinematic. ClickApp reverses that after a reset.
 * OnStart records the starting transforms of the two PhysicsResetModel objects, and InitCharacter
 * later restores them with ResetModel, so OnStart has to run before any reset. Enter and Exit show
 * or hide obj for one object name.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
	public class LightPropagationController : PhysicsCharacterBase
	{
		[Foldout("Params", true)]
		public QuickDrag drag1;
		public QuickDrag drag2;
		public Rigidbody rig1;
		public Rigidbody rig2;
		public BoxCollider box;
		public BoxCollider box1;
		public BoxCollider box2;
		public BoxCollider box1_1;
		public BoxCollider box2_1;
		public PhysicsResetModel ciTieReset1;
		public PhysicsResetModel ciTieReset2;
		public GameObject obj;

		/// <summary>
		/// Only the exact name "xian 2" has an effect; Enter and Exit ignore every other name.
		/// </summary>
		public void Enter(string name)
		{
			if (name == "xian 2")
			{
				SetObjActive(obj, true);
			}
		}

		public void Exit(string name)
		{
			if (name == "xian 2")
			{
				SetObjActive(obj, false);
			}
		}

		/// <summary>
		/// Concept cases only change the clip, except progress 3. That case resets first, which
		/// re-locks the physics objects and restores their recorded poses before step4 plays.
		/// </summary>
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
						case 0:
							PlayAnim("step1", 0.2f, PlayMode.StopSameLayer);
							break;
						case 1:
							PlayAnim("step2", 0.2f, PlayMode.StopSameLayer);
							break;
						case 2:
							PlayAnim("step3", 0.2f, PlayMode.StopSameLayer);
							break;
						case 3:
							InitCharacter();
							PlayAnim("step4", 0.2f, PlayMode.StopSameLayer);
							break;
					}
					break;
				case BtnState.App:
					ClickApp();
					break;
			}
		}

		/// <summary>
		/// These cases play the same clips as the left button but without a reset, so the current
		/// physics state stays as it is.
		/// </summary>
		protected override void ClickBtnRight(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Concept:
					switch (progress)
					{
						case 0:
							PlayAnim("step1", 0.2f, PlayMode.StopSameLayer);
							break;
						case 1:
							PlayAnim("step2", 0.2f, PlayMode.StopSameLayer);
							break;
						case 2:
							PlayAnim("step3", 0.2f, PlayMode.StopSameLayer);
							break;
						case 3:
							PlayAnim("step4", 0.2f, PlayMode.StopSameLayer);
							break;
					}
					break;
				case BtnState.App:
					ClickApp();
					break;
			}
		}

		/// <summary>
		/// The rigidbodies are made kinematic before ResetModel runs, so gravity and collisions no
		/// longer move the objects once they are back at their recorded poses.
		/// </summary>
		public override void InitCharacter()
		{
			DOKill(m_Character);
			SetMonoEnabled(drag1, false);
			SetMonoEnabled(drag2, false);
			SetMonoEnabled(ciTieReset1, false);
			SetMonoEnabled(ciTieReset2, false);
			SetColliderEnabled(box, false);
			SetColliderEnabled(box1, false);
			SetColliderEnabled(box2, false);
			SetColliderEnabled(box1_1, false);
			SetColliderEnabled(box2_1, false);
			if (rig1)
			{
				rig1.isKinematic = true;
			}
			if (rig2)
			{
				rig2.isKinematic = true;
			}
			if (ciTieReset1)
			{
				ciTieReset1.ResetModel();
			}
			if (ciTieReset2)
			{
				ciTieReset2.ResetModel();
			}
			StopAllAnim();
			ResetAnim("idle");
		}

		protected override void ClickIntroduce()
		{
			InitCharacter();
			PlayAnim("normal", 0.2f, PlayMode.StopSameLayer);
			DOShowCharacter(1, 0.5f);
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			PlayAnim("step1", 0.2f, PlayMode.StopSameLayer);
			DOShowCharacter(1, 0.5f);
		}

		/// <summary>
		/// Resets first so the objects start from their recorded poses. It then turns off kinematic
		/// mode and enables the drags, reset components and the five colliders, so the objects can
		/// fall and be dragged.
		/// </summary>
		protected override void ClickApp()
		{
			InitCharacter();
			if (rig1)
			{
				rig1.isKinematic = false;
			}
			if (rig2)
			{
				rig2.isKinematic = false;
			}
			SetMonoEnabled(drag1, true);
			SetMonoEnabled(drag2, true);
			SetMonoEnabled(ciTieReset1, true);
			SetMonoEnabled(ciTieReset2, true);
			SetColliderEnabled(box, true);
			SetColliderEnabled(box1, true);
			SetColliderEnabled(box2, true);
			SetColliderEnabled(box1_1, true);
			SetColliderEnabled(box2_1, true);
		}

		/// <summary>
		/// Starts the "normal" clip before the base opening sequence runs.
		/// </summary>
		protected override void OpenAnim()
		{
			PlayAnim("normal", 0.2f, PlayMode.StopSameLayer);
			base.OpenAnim();
		}

		protected override void OnStart()
		{
			// Swipe and pinch are off from drag start to drag end, so moving an object is not also
			// read as a swipe or pinch gesture.
			AddDragStartEvent(drag1, (g) =>
			{
				DisableSwipeAndPinch();
			});

			AddDragEndEvent(drag1, (g) =>
			{
				EnableSwipeAndPinch();
			});

			AddDragStartEvent(drag2, (g) =>
			{
				DisableSwipeAndPinch();
			});

			AddDragEndEvent(drag2, (g) =>
			{
				EnableSwipeAndPinch();
			});

			SetMonoEnabled(drag1, false);
			SetMonoEnabled(drag2, false);
			SetMonoEnabled(ciTieReset1, false);
			SetMonoEnabled(ciTieReset2, false);
			SetColliderEnabled(box, false);
			SetColliderEnabled(box1, false);
			SetColliderEnabled(box2, false);
			SetColliderEnabled(box1_1, false);
			SetColliderEnabled(box2_1, false);
			if (rig1)
			{
				rig1.isKinematic = true;
			}
			if (rig2)
			{
				rig2.isKinematic = true;
			}
			ResetAnim("idle");
			// The transforms are recorded only after the rigidbodies are kinematic, so the saved
			// pose is the resting layout that InitCharacter later restores.
			if (ciTieReset1)
			{
				ciTieReset1.RecordTransform();
			}
			if (ciTieReset2)
			{
				ciTieReset2.RecordTransform();
			}
		}
	}
}

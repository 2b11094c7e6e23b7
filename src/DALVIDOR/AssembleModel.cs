/*
 * Lets the user drag a part from a UI item into place on a model. StartDrag shows the part, and
 * Update then makes it follow the pointer. Touching a collider with the same name marks the drop
 * target and swaps materials. EndDrag either tweens the part into targetPos or hides it back at
 * its start position. Installing hides targetModel and the UI item, RemoveModel reverses that, and
 * both report the new state through modeState.
 */
using DG.Tweening;
using UnityEngine;

namespace DALVIDOR
{
	public class AssembleModel : MonoBehaviour
	{
		[Header("模型的名称：")]
		public string modelName;

		[Header("目标模型：")]
		public GameObject targetModel;

		[Header("目标模型位置：")]
		public Transform targetPos;

		/// <summary>
		/// Set only between StartDrag and EndDrag; while it is true, Update moves the part to the
		/// pointer every frame.
		/// </summary>
		private bool isDrag;
		public Material[] mats;
		public bool isTrigger;
		public bool isinstall = false;
		public MeshRenderer[] meshRenderers;
		public ModelItemUI itemUI;
		public ChangedModelState modeState;

		// Use this for initialization
		private void Start()
		{
			// Recorded once so that ResetPosition can return the part here after a drop that
			// misses.
			startPos = transform.position;
		}

		public void InitModelData()
		{
			gameObject.SetActive(false);
		}

		// Update is called once per frame
		private void Update()
		{
			if (isDrag)
			{
				transform.position = SetPosition();
			}
		}

		/// <summary>
		/// 在背包里面
		/// </summary>
		/// <param name="_tran"></param>
		public void RemoveModel(Transform _tran)
		{
			isinstall = false;
			isTrigger = false;
			transform.SetParent(_tran);
			transform.position = Vector3.zero;
			gameObject.SetActive(false);
			targetModel.SetActive(true);
			itemUI.IsVisible(true);
			if (modeState != null)
			{
				modeState(modelName, isinstall);
			}
		}
		private Vector3 startPos;
		/// <summary>
		/// 重置位置
		/// </summary>
		private void ResetPosition()
		{
			gameObject.SetActive(false);
			transform.position = startPos;
		}

		/// <summary>
		/// 设置坐标
		/// </summary>
		private Vector3 SetPosition()
		{
			Transform cTrans = Camera.main.transform;
			// Depth of targetPos along the camera's forward axis, so the dragged part stays in the
			// plane through the target facing the camera; e.g. a target 3 units ahead puts the
			// part 3 units deep under the pointer.
			float dis = Vector3.Dot(targetPos.position - cTrans.position, cTrans.forward);
			return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dis));
		}
		public void StartDrag()
		{
			gameObject.SetActive(true);
			// An installed part is shown but is not moved or dragged.
			if (isinstall) return;
			transform.position = SetPosition();
			isDrag = true;
		}

		public void EndDrag()
		{
			isDrag = false;
	        
			if (isTrigger && !isinstall)
			{
				transform.SetParent(targetPos);
				// The state becomes installed only after the 0.2 s move finishes, so modeState
				// reports once the part has arrived.
				transform.DOLocalMove(Vector3.zero, 0.2f).OnComplete(delegate {
					targetModel.SetActive(false);
					isinstall = true;
					itemUI.IsVisible(false);
					modeState(modelName, isinstall);
				});
			}
			else
			{
				ResetPosition();
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			// Only a collider whose GameObject name equals this part's name counts as the matching
			// slot.
			if (other.name == name)
			{
				ChangedMaterial(1);
				isTrigger = true;
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if (other.name == name)
			{
				ChangedMaterial(0);
				isTrigger = false;
			}
		}

		public void ChangedMaterial(int _index)
		{
			// Renderers are gathered from targetModel's children only when none were assigned;
			// index 0 of mats is applied on exit and index 1 on enter.
			if (meshRenderers.Length < 1)
			{
				meshRenderers = targetModel.GetComponentsInChildren<MeshRenderer>();
			}
			for (int i = 0; i < meshRenderers.Length; i++)
			{
				meshRenderers[i].material = mats[_index];
			}
		}

		public delegate void ChangedModelState(string _name, bool _isinstall);
	}
}

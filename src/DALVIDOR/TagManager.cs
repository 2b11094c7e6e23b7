/*
 * Keeps a set of tag objects of which at most one is visible. ShowTag selects one by index, and
 * HideTag clears them all.
 */
using UnityEngine;


namespace DALVIDOR{
	public class TagManager : MonoBehaviour
	{
		public static TagManager Instance;
		public GameObject[] tags;

		private void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
		}

		private void Start()
		{
			// Every tag starts hidden until a page asks for one.
			HideTag();
		}

		/// <summary>
		/// 显示标签
		/// </summary>
		/// <param name="_index"></param>
		public void ShowTag(int _index)
		{
			for (int i = 0; i < tags.Length; i++)
			{
				// An index outside the array, negative or too large, matches no slot, so every tag
				// is hidden.
				if (i == _index)
				{
					tags[i].SetActive(true);
				}
				else
				{
					tags[i].SetActive(false);

				}
			}
		}

		/// <summary>
		/// 隐藏所有标签
		/// </summary>
		public void HideTag()
		{
			for (int i = 0; i < tags.Length; i++)
			{
				tags[i].SetActive(false);
			}
		}
	}
}

/*
 * Turns scene objects into Vuforia image targets, using names read from a dataset XML file. Awake
 * creates an "ImageTargets" parent object and fills the name list from the XML. After the end of
 * the first frame, LoadTarget gets the ObjectTracker and creates a dataset if Vuforia is enabled.
 * It then renames each object called "New Game Object" after a listed target, moves it under the
 * parent, and adds the tracking components. Awake must finish before the coroutine, because the
 * coroutine counts down from the stored total.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Vuforia;

namespace Vuforia 
{
	public class CreaterImageTarget : MonoBehaviour
	{
		//数据集对象
		private DataSet dataset;
		//定位器对象
		private ObjectTracker tracker;
		private bool boolLoaded = false;
		//保存资源配置xml文件的路径
		private string xmlPath = "";
		//保存识别图片名称
		private List<string> listImageTargetsName = new List<string>();
		//识别图总量
		private int imageTargetCount = 0;
		//存放生产好的識別图对象
		private Transform parent;

		void Awake()
		{
			//获取空对象上的Transform组件
			parent = new GameObject("ImageTargets").transform;
			//設置爲當前對象的子對象
			parent.parent = transform;
			//清除上一次的识别图对象
			listImageTargetsName.Clear();
			//得到XML路径
			xmlPath = GetImagesTargerXmlPath();
			//设置识别图的总量并保存识别图名称
			imageTargetCount = 0;
			// Sets both listImageTargetsName and imageTargetCount, so the two always agree in
			// size.
			GetXML(xmlPath);
		}
	
		void Start()
		{
			StartCoroutine(LoadTarget());
		}

		IEnumerator LoadTarget()
		{
			// Waiting for the end of the frame delays the lookup until the scene's objects exist.
			yield return new WaitForEndOfFrame();

			if (VuforiaRuntimeUtilities.IsVuforiaEnabled() && !boolLoaded)
			{
				if (dataset == null)
				{
					//創建 ObjectTracker
					tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
					//創建數據集
					dataset = tracker.CreateDataSet();
				}

				// Names are assigned from the end of the list backward. With 3 names, the first
				// match gets index 2, then 1, then 0, and a fourth match logs the warning. The
				// order follows whatever order FindObjectsOfType returns.
				int ii = imageTargetCount;
				//查找場景中所有空物體
				foreach (GameObject model in FindObjectsOfType(typeof(GameObject)))
				{
					if (model.name == "New Game Object")
					{
						int index = ii - 1;
						//如果能找到該空物體并且 在listImageTargetsName 存儲的數組下標範圍內 賦值
						if (index >= 0 && index < listImageTargetsName.Count)
						{
							model.transform.parent = parent;
							model.name = listImageTargetsName[index];
							//为空对象添加Turn脚本
							model.AddComponent<TurnOffBehaviour>();
							//文理對象隱藏后可追蹤
							model.AddComponent<DefaultTrackableEventHandler>();
							ii--;
						}
						else
						{
							Debug.LogWarning(GetType() + "/" + "Update() + \u00A0index:索引非法！");
						}
					}
				}
			}
		}

		/// <summary>
		/// 獲取xml資源的數量以及名稱並保存在 listImageTargetsName 中
		/// </summary>
		/// <param name="path">Path.</param>
		private void GetXML(string path) {
			int count = 0;
			XmlDocument xmldoc = new XmlDocument();
			// With no resolver, the document does not fetch external resources such as a DTD.
			xmldoc.XmlResolver = null;
			xmldoc.Load (path);

			// If the file has no QCARConfig root, xmlRoot is null and the loop below throws. Both
			// loops cast every child node to XmlElement, so they expect only element children.
			XmlElement xmlRoot = (XmlElement)xmldoc.SelectSingleNode ("QCARConfig");
			foreach (XmlElement element in xmlRoot.ChildNodes) {
				Debug.Log("NAME :" + element.Name);
				foreach (XmlElement element_ in element.ChildNodes) {
					if (element_.Name == "ImageTarget") {
						count++;
						listImageTargetsName.Add (element_.GetAttribute ("name"));
					}
				}
			}
			Debug.Log("识别图总量:" + count);

			imageTargetCount = count;
            
		}
        
		/// <summary>
		/// 在不同的运行平台上读取资源文件 返回对应环境下的路径
		/// </summary>
		/// <returns>The images targer xml path.</returns>
		public static string GetImagesTargerXmlPath()
		{
			string path = "";
			// The editor reads from StreamingAssets, while builds read the same relative path
			// under persistentDataPath.
			if (Application.isEditor) {
				path = Application.streamingAssetsPath + "/Vuforia/ARwall.xml";
			} else {
				//persistentDataPath 文件只可被该应用程序读取写入
				path = Application.persistentDataPath + "/Vuforia/ARwall.xml";
			}
			return path;
		}
	}
}

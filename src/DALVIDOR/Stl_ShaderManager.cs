/*
 * At Start, assigns shaders looked up by name to the ground shadow and ground materials; the other
 * material fields are not touched here.
 */
using UnityEngine;

namespace DALVIDOR
{
	public class Stl_ShaderManager : MonoBehaviour
	{
		public Material groundShadow;
		public Material ground;
		public Material fire;
		public Material effect1;
		public Material effect2;
		public Material effect3;

		// Use this for initialization
		private void Start()
		{
			groundShadow.shader = Shader.Find("ChuckLee/ARShadow");
			ground.shader = Shader.Find("DepthMask");
		}
	}
}

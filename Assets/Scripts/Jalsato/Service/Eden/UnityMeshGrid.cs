/*
 * Builds, on first use, a flat quad spanning x 0 to 1 and y -0.5 to 0.5, with an unlit transparent
 * material and a matching box collider, and exposes the material color as MainColor. material()
 * creates these only once, whether Awake or a color access comes first.
 */
using UnityEngine;

namespace Jalsato.Service.Eden
{
	/// <summary>
	/// 島の空き地の面（MapIsland が島の大きさに拡大する）
	/// 単位面は x: 0〜1, y: -0.5〜0.5。タップが空きマスに当たるようにコライダーを持つ
	/// </summary>
	public class UnityMeshGrid : MonoBehaviour
	{
		private Material mMaterial;

		public Color MainColor {
			get {
				return material().color;
			}
			set {
				material().color = value;
			}
		}

		void Awake()
		{
			material();
		}

		/// <summary>
		/// 面を作る（非アクティブな地図の下に作られた島は Awake より先に色を設定される）
		/// </summary>
		private Material material()
		{
			if (mMaterial != null) {
				return mMaterial;
			}
			Mesh mesh = new Mesh();
			mesh.vertices = new Vector3[] {
				new Vector3(0f, -0.5f, 0f), new Vector3(1f, -0.5f, 0f), new Vector3(0f, 0.5f, 0f), new Vector3(1f, 0.5f, 0f)
			};
			mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
			mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
			mesh.RecalculateBounds();
			gameObject.AddComponent<MeshFilter>().sharedMesh = mesh;

			mMaterial = new Material(Shader.Find("Unlit/Transparent"));
			gameObject.AddComponent<MeshRenderer>().sharedMaterial = mMaterial;

			BoxCollider collider = gameObject.AddComponent<BoxCollider>();
			// The box is centered at x 0.5 because the quad starts at x 0, and its zero depth
			// keeps it flat on the face.
			collider.center = new Vector3(0.5f, 0f, 0f);
			collider.size = new Vector3(1f, 1f, 0f);
			return mMaterial;
		}
	}
}

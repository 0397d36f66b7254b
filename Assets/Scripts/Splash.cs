/*
 * Builds the splash screen as a textured quad under the LWF camera. A texture is picked by device
 * checks (with the ClientCapability checks as shown all false, the full HD image is loaded),
 * scaled so its height fills the stage height, and drawn with a material using the Splash shader.
 */
using UnityEngine;
using LWF;
using Jalsato.Ville;

public class Splash : MonoBehaviour
{
	void Start()
	{
		LWFCamera lwfCamera = LWFCamera.SharedInstance();
		
		Texture2D splashTexture = null;

		//ゴリ押し
		if (ClientCapability.IsiPadLowDPI())
		{
			splashTexture = (Texture2D) Resources.Load("Splash/Default-Landscape");
		}
		else
		if (ClientCapability.IsiPadRetina())
		{
			splashTexture = (Texture2D) Resources.Load("Splash/Default-Landscape@2x");
		}
		else
		if (ClientCapability.Is3_5inchRetina())
		{
			splashTexture = (Texture2D) Resources.Load("Splash/Default@2x");
		}
		else
		if (ClientCapability.Is4inchRetina())
		{
			splashTexture = (Texture2D) Resources.Load("Splash/Default-568h@2x");
		}
		else
		{
			splashTexture = (Texture2D) Resources.Load("Splash/Default-fullHD");
		}

		//ポリゴン作成
		Vector3[] verticies = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		int[] polygons = new int[6];
		
		float width = splashTexture.width;
		float height = splashTexture.height;

		// ディスプレイのサイズに合わせて拡大、折返し。
		float magnification = lwfCamera.stageHeight / height;
		height *= magnification;
		width *= magnification;

		// Despite the names, half_height and half_width hold the negative halves and the _minus
		// variables the positive ones.
		float half_height = -height / 2;
		float half_height_minus = height / 2;
		float half_width = -width / 2;
		float half_width_minus = width / 2;
		
		verticies[0] = new Vector3(half_width_minus, half_height, 0);
		verticies[1] = new Vector3(half_width_minus, half_height_minus, 0);
		verticies[2] = new Vector3(half_width, half_height, 0);
		verticies[3] = new Vector3(half_width, half_height_minus, 0);
		
		float length = 2 * width;
		// The UVs are inset by half a unit of the scaled size at each edge: left is 1 / (2w) and
		// right is 1 - 1 / (2w); with w = 1000 that is 0.0005 and 0.9995.
		float left_uv = 1.0f / length;
		float right_uv = 1.0f / length + (width * 2 - 2) / length;
		
		float bottom_height = 2 * height;
		float top_uv = 1.0f / bottom_height;
		float bottom_uv = 1.0f / bottom_height + (height * 2 - 2) / bottom_height;
		uvs[0] = new Vector2(right_uv, top_uv);
		uvs[1] = new Vector2(right_uv, bottom_uv);
		uvs[2] = new Vector2(left_uv, top_uv);
		uvs[3] = new Vector2(left_uv, bottom_uv);

		// Two triangles, (0, 1, 2) and (2, 1, 3), share the 1-2 edge to cover the quad.
		polygons[0] = 0;
		polygons[1] = 1;
		polygons[2] = 2;
		polygons[3] = 2;
		polygons[4] = 1;
		polygons[5] = 3;
		
		Mesh mesh = new Mesh();
		mesh.vertices = verticies;
		mesh.uv = uvs;
		mesh.triangles = polygons;
		
		mesh.RecalculateBounds();
		
		MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = mesh;
		
		Material entity = new Material(Shader.Find("Splash"));
		entity.mainTexture = splashTexture;
		entity.color = new Color(1, 1, 1, 1);
		
		MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.sharedMaterial = entity;
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;
		
		Transform tf = gameObject.transform;
		// Placed at the LWF camera's origin with no rotation or scale, so the quad stays centred
		// in that camera's view.
		tf.parent = lwfCamera.transform;
		tf.localPosition = new Vector3(0, 0, 0);
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one;
	}
}

/*
 * Keeps one LWF camera reachable through SharedInstance, sizes its orthographic view to the
 * 640-pixel stage, parents LWF objects under it and runs one-shot post-render actions. The
 * component stays disabled until Add attaches an object.
 */
using UnityEngine;

/// <summary>
/// LWFをUnity描画するためのProxy Camera
///
/// 1.Background camera sample より転写
/// </summary>
public class LWFCamera : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so SharedInstance returns null before that and the last camera to wake wins.
	/// </summary>
	private static LWFCamera mInstance = null;

	// カメラのサイズ（LWFのステージ高さ）
	private float mStageHeight;
	public float stageHeight { get { return mStageHeight; } }

	private RenderTexture mCaptureBuffer;

    private System.Action mOnPostRenderAction;

	static public LWFCamera SharedInstance()
	{
		return mInstance;
	}

	/// <summary>
	/// Only iPad changes the size, to 360 instead of the 320 set in Awake.
	/// </summary>
	public void AdjustOrthographicSize()
	{
		if(Jalsato.Ville.ClientCapability.IsiPad())
		{
			//LWFObjectの2倍の大きさにしておく為→ボーダを消すために、ちょっと大きめに表示する
			gameObject.camera.orthographicSize = 360f;
		}
	}

	void Awake()
	{
		mInstance = this;

		// InstantField.cs でPPUを設定しているので、固定
		mStageHeight = 640.0f;


		// Orthographic size is half the view height: 640 / 2 = 320.
		gameObject.camera.orthographicSize = mStageHeight / 2;

		// ゲームを描画するので、埋め込みLWFはOFFにしておく
		enabled = false;
	}

    void OnPostRender()
    {
        if (mOnPostRenderAction != null)
        {
            mOnPostRenderAction();
            // Cleared after running, so a registered action fires once; registering again before a
            // render replaces the pending one.
            mOnPostRenderAction = null;
        }
    }

    public void OnPostRenderAction(System.Action postRenderAction)
    {
        mOnPostRenderAction = postRenderAction;
    }

	// LWFオブジェクトをカメラの配下にぶら下げる
	public void Add(LWFObject pLWFObject)
	{
		Transform tTransform = pLWFObject.gameObject.transform;

		tTransform.parent = gameObject.transform;
		// Local transform is reset so the object sits at the camera origin with no rotation and
		// unit scale.
		tTransform.localPosition = Vector3.zero;
		tTransform.localRotation = Quaternion.identity;
		tTransform.localScale = Vector3.one;

		enabled = true;
	}
}

/*
 * Keeps a BoxCollider in step with an LWF object. Update scales the collider's starting center and
 * size by the matrix scale, and Render turns the collider on or off when visibility changes. Each
 * keeps the last value it saw and acts only on a change, so a starting scale of 1 and visibility
 * of true leave the collider as it is until something differs; Destruct turns it off.
 */
using UnityEngine;

namespace Jalsato.Ville
{
    /// <summary>
    /// プログラムオブジェクト"collider"のレンダラ
    /// BoxColliderの中心と大きさをプログラムオブジェクトの行列に、有効/無効を表示状態に合わせる
    /// 合わせるのは行列や表示状態が変わった時だけ（ゲームが決めた大きさや切った当たり判定はそのまま）
    /// </summary>
    public class ColliderRenderer : LWF.Renderer
    {
        private BoxCollider mBoxCollider;
        private Vector3 mCenter;
        private Vector3 mSize;
        private float mScaleX = 1f;
        private float mScaleY = 1f;
        private bool mVisible = true;

        public ColliderRenderer(LWF.LWF pLwf, BoxCollider pBoxCollider, LWF.UnityRenderer.Factory pFactory) : base(pLwf)
        {
            mBoxCollider = pBoxCollider;
            // LwfBaseが配置した位置と大きさを基準にする
            mCenter = pBoxCollider.center;
            mSize = pBoxCollider.size;
        }

        public override void Update(LWF.Matrix pMatrix, LWF.ColorTransform pColorTransform)
        {
            if (pMatrix.scaleX == mScaleX && pMatrix.scaleY == mScaleY)
            {
                return;
            }
            mScaleX = pMatrix.scaleX;
            mScaleY = pMatrix.scaleY;
            // Center uses the signed scale and size uses the absolute one: at scale (-0.5, 1),
            // center (2,1,0) becomes (-1,1,0) and size (4,2,0) becomes (2,2,0).
            mBoxCollider.center = new Vector3(mCenter.x * pMatrix.scaleX, mCenter.y * pMatrix.scaleY, mCenter.z);
            mBoxCollider.size = new Vector3(mSize.x * Mathf.Abs(pMatrix.scaleX), mSize.y * Mathf.Abs(pMatrix.scaleY), mSize.z);
        }

        public override void Render(LWF.Matrix pMatrix, LWF.ColorTransform pColorTransform, int pRenderingIndex, int pRenderingCount, bool pVisible)
        {
            if (pVisible != mVisible)
            {
                mVisible = pVisible;
                mBoxCollider.enabled = pVisible;
            }
        }

        public override void Destruct()
        {
            mBoxCollider.enabled = false;
        }
    }
}

/*
 * Loads an LWF asset, can attach it under a parent LWF movie, and once loading finishes gives it a
 * scale, a color and a Unity BoxCollider. Init builds the asset path from mRootDir and
 * mAssetFormat and hands postLoadCallback to the inherited loader. Loading can take time, so
 * settings and queued actions only take effect inside that callback. The callback attaches to the
 * parent, applies scale and color, builds a collider from a program object named "collider", then
 * runs and empties mCallbackQueue. Later SetScale or SetColor calls apply at once, and the press
 * and release actions let callers react to the collider without SendMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LWF;

namespace Jalsato.Ville
{
    /// <summary>
    /// LWF関連を制御するクラス
    /// </summary>
    public class LwfBase : LwfBlinkableObject
    {
        /// <summary>
        /// Converts LWF pixels to Unity units, so 100 pixels become 1 world unit; used for root
        /// objects and for collider geometry.
        /// </summary>
        public static readonly float PIXEL_HEIGHT_TO_WORLD = 0.01f;
        /// <summary>
        /// Z rate handed to the loader when the object has no parent.
        /// </summary>
        public static readonly float DEFAULT_Z_RATE = 0.0001f;

        protected string mRootDir = string.Empty;
        protected string mAssetFormat = string.Empty;
        protected LWFObject mParent;
        protected string mTargetMovieName;
        protected string mAttachName;
        private BoxCollider mBoxCollider;
        /// <summary>
        /// Only used when a parent is set; a root object is always scaled by PIXEL_HEIGHT_TO_WORLD
        /// instead.
        /// </summary>
        private float mScaling = 1.0f;
        /// <summary>
        /// Color multipliers are stored so applyParams can reapply them after loading and on every
        /// SetColor.
        /// </summary>
        protected float mR = 1.0f;
        protected float mG = 1.0f;
        protected float mB = 1.0f;
        protected float mA = 1.0f;
        private bool mUseBoxCollider = true;
        /// <summary>
        /// When false, going off-screen leaves the component enabled.
        /// </summary>
        private bool mEnabledOnBecameInvisible = true;

        public LwfBase()
        {
            // Created here rather than in Init so AddAction works before loading starts.
            mCallbackQueue = new List<System.Action>();
        }

        public System.Action<object> ColliderPressAction
        {
            get { return mColliderPressAction; }
            set { mColliderPressAction = value; }
        }

        public System.Action<object> ColliderReleaseAction
        {
            get { return mColliderReleaseAction; }
            set { mColliderReleaseAction = value; }
        }

        public bool EnabledOnBecameInvisible
        {
            set { this.mEnabledOnBecameInvisible = value; }
        }
		
        /// <summary>
        /// 初期化を行う
        /// この時点ではスケールの初期値を入れてるだけで、真の初期化がpostLoadCallbackに記載してある
        /// 初期化にはダウンロードなどで時間がかかるので、Init直後に属性値を入れてもだめなので
        /// Initはコンストラクタのかわりね
        /// </summary>
        /// <param name="pAssetName">Asset名</param>
        private void InitInternal(string pAssetName, LWFObject pParent = null, string pTargetMovieName = null, string pAttachName = null, float pZOffset = 0, bool pUseBoxCollider = true)
        {
            this.mParent = pParent;
            this.mTargetMovieName = pTargetMovieName;
            this.mAttachName = pAttachName;
            this.mUseBoxCollider = pUseBoxCollider;

            // Full path is the root directory prefix followed by the name Init has already
            // formatted.
            string tPath = string.Concat(this.mRootDir, pAssetName);
            float tZRate = LwfBase.DEFAULT_Z_RATE;

            // Z rate choice: no parent gives DEFAULT_Z_RATE, a parent with a factory gives that
            // factory's zRate, and a parent without one gives 1.0.
            if (this.mParent != null)
            {
                if(this.mParent.factory != null)
                {
                    tZRate = this.mParent.factory.zRate;
                }
                else
                {
                    tZRate = 1.0f;
                }
            }

			LWFCamera lwfCamera = LWFCamera.SharedInstance();
			// Falls back to Camera.main when no LWFCamera has run Awake yet.
			Camera camera = lwfCamera != null ? lwfCamera.gameObject.camera : Camera.main;
			
            // LWFの実体化を始める
            this.Init(tPath, pZOffset, tZRate, 0, camera, this.mParent == null, null, this.postLoadCallback, (error) =>
            {
                ErrorEngine.LogWarning("LwfBase:{0}:{1}", error, tPath);
            });
        }

		public virtual void Init(int pAssetId, LWFObject pParent = null, string pTargetMovieName = null, string pAttachName = null, float pZOffset = 0, bool pUseBoxCollider = true)
		{
			// Example: with mAssetFormat "obj_{0}" and id 12 the name passed on is "obj_12".
			this.InitInternal(string.Format(this.mAssetFormat, pAssetId), pParent, pTargetMovieName, pAttachName, pZOffset, pUseBoxCollider);
		}

        public virtual void Init(string pAssetName, LWFObject pParent = null, string pTargetMovieName = null, string pAttachName = null, float pZOffset = 0, bool pUseBoxCollider = true)
        {
            this.InitInternal(string.Format(this.mAssetFormat, pAssetName), pParent, pTargetMovieName, pAttachName, pZOffset, pUseBoxCollider);
        }

        // コールバックに追加
        public void AddAction(System.Action pAction)
        {
            // Actions queued before loading run at the end of postLoadCallback; ones added after
            // it wait for the next AttachToParentAt.
            mCallbackQueue.Add(pAction);
        }

        protected List<System.Action> mCallbackQueue;
        /// 実体化後のコールバック
        private void postLoadCallback(LWFObject obj)
        {
            // Targets starting with "_root.Pane.List." are not attached here even when a parent is
            // set.
            if (this.mParent != null && this.mTargetMovieName != null && this.mTargetMovieName.StartsWith("_root.Pane.List.") == false)
            {
                this.mParent.AttachLWF(this.mTargetMovieName, this, this.mAttachName);
            }

            // Scale, color and collider are set before the queued actions, so those actions see
            // the finished object.
            this.applyParams();

            if(this.mUseBoxCollider == true)
            {
                this.loadProgramObjectCollider();
            }

            // Runs in insertion order, and the clear makes each action run once.
            foreach (var i in this.mCallbackQueue)
            {
                i();
            }
            this.mCallbackQueue.Clear();
        }

        // prefabにサイズ変更を施したので、ここのうごき
        private void applyParams()
        {
            // SetScale and SetColor may call this before loading ends; their values stay stored
            // and are applied by postLoadCallback.
            if (this.lwf == null)
            {
                return;
            }

            if (this.mParent == null)
            {
                // For a root object mScaling is ignored.
                this.lwf.property.ScaleTo(LwfBase.PIXEL_HEIGHT_TO_WORLD, LwfBase.PIXEL_HEIGHT_TO_WORLD);
            }
            else
            {
                this.lwf.property.ScaleTo(this.mScaling, this.mScaling);
            }

            this.applyColor();
        }

        // 子クラスで使うことを考えて今は分離
        protected virtual void applyColor()
        {
            // Virtual so subclasses can change how the stored multipliers reach the root movie.
            this.lwf.rootMovie.SetColorTransform(new ColorTransform(this.mR, this.mG, this.mB, this.mA));
        }

        // 親のいない状態で初期化したものを親に接続するための関数
        public bool AttachToParentAt(string pTargetMovieNameInParent)
        {
            // Returns false with nothing changed when already attached at that target or not
            // loaded yet.
            if(this.mTargetMovieName == pTargetMovieNameInParent || this.lwf == null)
            {
                return false;
            }

            this.DetachFromParent();

            this.mTargetMovieName = pTargetMovieNameInParent;

			// Uses the GameObject's name as the attach name.
			this.mParent.AttachLWF(this.mTargetMovieName, this, this.name, -1, false, null, (LWFObject l)=>{ return false; });

            // pending
            foreach (var i in this.mCallbackQueue)
            {
                // Runs actions that were queued after loading finished.
                i();
            }
            this.mCallbackQueue.Clear();

            return true;
        }

        public void DetachFromParent()
        {
            // No-op unless a target is recorded, the movie is loaded and it currently has an LWF
            // parent.
            if(this.mTargetMovieName == null || this.lwf == null || this.lwf.parent == null)
            {
                return;
            }

            this.mParent.DetachLWF(this.mTargetMovieName, this);
            // Cleared so a later AttachToParentAt with the same name is not rejected.
            this.mTargetMovieName = null;
        }

        public void SetScale(float pScale)
        {
            this.mScaling = pScale;
            // Applies immediately when loaded, otherwise postLoadCallback picks it up.
            this.applyParams();
        }

        public void SetColor(UnityEngine.Color pColor)
        {
            this.mR = pColor.r;
            this.mG = pColor.g;
            this.mB = pColor.b;
            this.mA = pColor.a;
            this.applyParams();
        }

        // 透過機能で使うメッセージ
        private void OnBecameVisible()
        {
            this.enabled = true;
        }

        // 透過機能で使うメッセージ
        private void OnBecameInvisible()
        {
            if (!mEnabledOnBecameInvisible)
            {
                return;
            }

            // A disabled component no longer receives Update, which stops per-frame work while
            // off-screen.
            this.enabled = false;
        }

        private void loadProgramObjectCollider()
        {
            if (this.lwf == null)
            {
                return;
            }

            int id = lwf.SearchProgramObjectId("collider");
            // -1 means the movie has no program object named "collider", so no BoxCollider is
            // made.
            if (id == -1) return;

            LWF.Format.ProgramObject programObject = lwf.data.programObjects[id];

            int matrixId = programObject.matrixId;
            Translate translate = null;
            // With the top bit set the id is not an index into the translates table, and no
            // collider is built.
            if ((matrixId & 0x80000000) == 0)
            {
                translate = lwf.data.translates[matrixId];
            }
            else
            {
                return;
            }

            float scaleX = programObject.width * PIXEL_HEIGHT_TO_WORLD;
            float scaleY = programObject.height * PIXEL_HEIGHT_TO_WORLD;

            // Example: width 200, height 100, translate (50, 30) gives size (2, 1), baseX (50 +
            // 100) * 0.01 = 1.5 and baseY -(30 + 100) * 0.01 = -1.3; LWF's y grows downward, hence
            // the negation.
            float baseX = (translate.translateX + programObject.width / 2f) * PIXEL_HEIGHT_TO_WORLD;
            float baseY = (-(translate.translateY + programObject.height)) * PIXEL_HEIGHT_TO_WORLD;

            if(this.mBoxCollider == null)
            {
                // Created once and reused if the collider is built again.
                this.mBoxCollider = this.gameObject.AddComponent<BoxCollider>();
            }

            // Moves from the bottom edge to the middle: -1.3 + 0.5 = -0.8 in the example, so the
            // center is (1.5, -0.8, 0).
            baseY += scaleY / 2f;
            this.mBoxCollider.center = new Vector3(baseX, baseY, 0);
            this.mBoxCollider.size = new Vector3(scaleX, scaleY, 0);

            // The "collider" program object is rendered by a ColliderRenderer bound to this
            // BoxCollider.
            this.lwf.SetProgramObjectConstructor("collider", (programObject2, objId, width, height) =>
            {
                return new ColliderRenderer(lwf, this.mBoxCollider, factory);
            });
        }

        /// <summary>
        /// 当たり判定が存在しているかを返します
        /// </summary>
        public bool HasCollider()
        {
            // True only after loadProgramObjectCollider found a collider program object.
            return this.mBoxCollider != null ? true : false;
        }

        /// <summary>
        /// BoxColliderを返します
        /// </summary>
        public BoxCollider Collider()
        {
            return (mBoxCollider);
        }

        /// <summary>
        /// 当たり判定のON/OFFを設定する
        /// マスクとかのためのコードだけど現状movieで判定をon/offできるかしら
        /// </summary>
        public void SetEnabledBoxCollider(bool enabled)
        {
            this.mBoxCollider.enabled = enabled;
        }

        /// <summary>
        /// ここに直接イベントを設定することでsendMessage経由でなくてもcolliderへのアクションを取れるようにしました
        /// </summary>
        protected System.Action<object> mColliderPressAction;
        protected System.Action<object> mColliderReleaseAction;

        /// <summary>
        /// Passes this object to the action; the result tells the caller whether any action was
        /// set.
        /// </summary>
        public bool ColliderPressed()
        {
            if (mColliderPressAction != null)
            {
                mColliderPressAction(this);
                return true;
            }

            return false;
        }
        public bool ColliderReleased()
        {
            if (mColliderReleaseAction != null)
            {
                mColliderReleaseAction(this);
                return true;
            }

            return false;
        }
    }
}

// Stands in for the Unity engine (UnityEngine.dll, Unity 4): the player loop that Unity runs and that the host
// (the start example, the tests) drives here. It sends the messages Unity sends, found by reflection up the base
// chain, private ones included, runs coroutines, destroys objects at the end of the frame and loads levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry into the engine: run frames, pause, quit, send native callbacks, feed input, and the
    /// settings Unity would take from the device (data folder, assets root, platform, reachability).
    /// The host builds the scene itself (new GameObject + AddComponent); the main camera is the one on the
    /// object named "Main Camera".
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        static readonly List<Object> sDestroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> sMessages = new Dictionary<string, MethodInfo>();
        static int sLevelToLoad = -1;
        static string sDataPath;
        static string sAssetsRoot;

        /// <summary>Game seconds each frame advances Time by.</summary>
        public static float FrameSeconds = 1f / 30f;

        /// <summary>Builds the scene of a level: called at start by nobody but the host, and by Application.LoadLevel.</summary>
        public static Action<int> LoadScene;

        /// <summary>Exceptions thrown by the game's messages and coroutines; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The URLs given to Application.OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Set by Application.Quit; the host decides to stop.</summary>
        public static bool QuitRequested { get; internal set; }

        public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static float Dpi = 160f;

        /// <summary>Folder of persistentDataPath, temporaryCachePath and PlayerPrefs:
        /// $UNITY_DATA_PATH, else a fresh folder under the temp folder for this process.</summary>
        public static string DataPath
        {
            get
            {
                if (sDataPath == null)
                {
                    string tPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
                    sDataPath = string.IsNullOrEmpty(tPath)
                        ? Path.Combine(Path.GetTempPath(), "unity-" + System.Diagnostics.Process.GetCurrentProcess().Id)
                        : tPath;
                }
                return sDataPath;
            }
            set { sDataPath = value; PlayerPrefs.Forget(); }
        }

        /// <summary>Folder under which every folder named Resources serves Resources.Load, and the one named
        /// StreamingAssets is streamingAssetsPath:
        /// $UNITY_ASSETS_ROOT, else the nearest folder above the working folder or this assembly that holds Assets.</summary>
        public static string AssetsRoot
        {
            get
            {
                if (sAssetsRoot == null)
                {
                    string tRoot = Environment.GetEnvironmentVariable("UNITY_ASSETS_ROOT");
                    if (string.IsNullOrEmpty(tRoot)) tRoot = FindUp(Environment.CurrentDirectory) ?? FindUp(Path.GetDirectoryName(typeof(PlayerLoop).Assembly.Location));
                    sAssetsRoot = tRoot ?? Environment.CurrentDirectory;
                }
                return sAssetsRoot;
            }
            set { sAssetsRoot = value; Resources.Forget(); Application.Forget(); }
        }

        static string FindUp(string pFolder)
        {
            for (DirectoryInfo tDir = string.IsNullOrEmpty(pFolder) ? null : new DirectoryInfo(pFolder); tDir != null; tDir = tDir.Parent)
            {
                if (Directory.Exists(Path.Combine(tDir.FullName, "Assets"))) return tDir.FullName;
            }
            return null;
        }

        /// <summary>Runs that many frames.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the limit is reached; tells whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, visibility, OnPostRender, OnGUI,
        /// end-of-frame coroutines, deferred destruction, then a level load if one was asked for.</summary>
        public static void Frame()
        {
            // Here each frame advances time by exactly FrameSeconds. In Unity, deltaTime is the
            // measured length of the previous frame.
            Time.Advance(FrameSeconds);
            Input.NextFrame();
            StartPending();
            // Here FixedUpdate runs exactly once a frame. Unity runs it as many times as fixed
            // steps fit into the elapsed time, which can be none or several.
            Each("FixedUpdate");
            StartPending();
            Each("Update");
            ResumeCoroutines(false);
            Each("LateUpdate");
            // Here only the object's transform position is tested against each camera. Unity tests
            // the renderer's bounds, so a large object partly in view counts as visible there.
            UpdateVisibility();
            PostRender();
            // Here OnGUI is sent once a frame. Unity calls it once for each GUI event, at least
            // layout and repaint, so several times a frame.
            Each("OnGUI");
            ResumeCoroutines(true);
            // Here destruction waits until after OnGUI and the end-of-frame coroutines. Unity
            // destroys after the Update loop and before rendering, so objects destroyed in Update
            // still get LateUpdate, OnPostRender and OnGUI here.
            FlushDestroyed();
            if (sLevelToLoad >= 0)
            {
                int tLevel = sLevelToLoad;
                sLevelToLoad = -1;
                LoadLevelNow(tLevel);
            }
        }

        /// <summary>Sends OnApplicationPause(paused) as Unity does when the app goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mAwoken && !b.mDestroyed) Send(b, "OnApplicationPause", new object[] { paused }, new[] { typeof(bool) });
            }
        }

        /// <summary>Sends OnApplicationQuit and saves PlayerPrefs, as Unity does on exit.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mAwoken && !b.mDestroyed) Send(b, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        /// <summary>A native plugin's UnitySendMessage: calls method(value) on the scripts of the object of that name.</summary>
        public static bool SendMessage(string objectName, string methodName, string value)
        {
            GameObject tObject = GameObject.Find(objectName);
            if (ReferenceEquals(tObject, null)) return false;
            bool tSent = false;
            foreach (Component c in tObject.mComponents.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (!ReferenceEquals(b, null) && FindMessage(b.GetType(), methodName, new[] { typeof(string) }) != null)
                {
                    Send(b, methodName, new object[] { value }, new[] { typeof(string) });
                    tSent = true;
                }
            }
            return tSent;
        }

        /// <summary>Queues one frame of input: touches, the mouse position and left button, and the keys held.</summary>
        public static void QueueInput(Touch[] touches, Vector3 mousePosition, bool mouseButton, params KeyCode[] keys)
        {
            Input.Queue(touches, mousePosition, mouseButton, 0, keys);
        }

        /// <summary>Queues one frame of input with the given mouse button (0 left, 1 right) held.</summary>
        public static void QueueInput(Touch[] touches, Vector3 mousePosition, bool mouseButton, int button, params KeyCode[] keys)
        {
            Input.Queue(touches, mousePosition, mouseButton, button, keys);
        }

        public static Touch MakeTouch(TouchPhase phase, Vector2 position, Vector2 deltaPosition)
        {
            return new Touch { mPhase = phase, mPosition = position, mDeltaPosition = deltaPosition };
        }

        /// <summary>Empties the scene (DontDestroyOnLoad objects too), time, input, the screen size and the records,
        /// and forgets the PlayerPrefs not saved, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in sObjects.ToArray())
            {
                if (ReferenceEquals(g.transform.mParent, null)) DestroyObject(g);
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sCoroutines.Clear();
            sDestroyQueue.Clear();
            sLevelToLoad = -1;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Forget();
            Errors.Clear();
            OpenedUrls.Clear();
            AndroidJavaObject.Calls.Clear();
            QuitRequested = false;
        }

        internal static void RequestLevel(int pIndex) { sLevelToLoad = pIndex; }

        static void LoadLevelNow(int pIndex)
        {
            foreach (GameObject g in sObjects.ToArray())
            {
                if (!g.mDestroyed && ReferenceEquals(g.transform.mParent, null) && !g.mDontDestroyOnLoad) DestroyObject(g);
            }
            if (LoadScene != null) LoadScene(pIndex);
        }

        // ---- messages ----

        /// <summary>The parameterless (or given-parameter) method of that name, private ones included, up the base chain.</summary>
        internal static MethodInfo FindMessage(Type pType, string pName, Type[] pParameters)
        {
            string tKey = pType.AssemblyQualifiedName + ":" + pName + "(" + string.Join<Type>(",", pParameters) + ")";
            MethodInfo tMethod;
            if (sMessages.TryGetValue(tKey, out tMethod)) return tMethod;
            for (Type t = pType; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                tMethod = t.GetMethod(pName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, pParameters, null);
                if (tMethod != null) break;
            }
            sMessages[tKey] = tMethod;
            return tMethod;
        }

        internal static void Send(Behaviour pTarget, string pMessage)
        {
            Send(pTarget, pMessage, null, Type.EmptyTypes);
        }

        static void Send(Behaviour pTarget, string pMessage, object[] pArgs, Type[] pTypes)
        {
            if (!(pTarget is MonoBehaviour)) return;
            MethodInfo tMethod = FindMessage(pTarget.GetType(), pMessage, pTypes);
            if (tMethod == null) return;
            object tResult;
            try
            {
                tResult = tMethod.Invoke(pTarget, pArgs);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return;
            }
            IEnumerator tRoutine = tResult as IEnumerator;
            if (tRoutine != null) ((MonoBehaviour)pTarget).StartCoroutine(tRoutine);
        }

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            b.mAwoken = true;
            Send(b, "Awake");
            if (b.mEnabled && !b.mDestroyed && b.mGameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.mDestroyed && b.mAwoken && b.mEnabled && b.mGameObject.activeInHierarchy;
        }

        static void StartPending()
        {
            bool tAny = true;
            while (tAny)
            {
                tAny = false;
                foreach (MonoBehaviour b in sBehaviours.ToArray())
                {
                    if (b.mStarted || !Live(b)) continue;
                    b.mStarted = true;
                    tAny = true;
                    Send(b, "Start");
                }
            }
        }

        static void Each(string pMessage)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mStarted && Live(b)) Send(b, pMessage);
            }
        }

        /// <summary>OnPostRender to the scripts on each enabled camera.</summary>
        static void PostRender()
        {
            foreach (GameObject g in sObjects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                Camera tCamera = g.GetComponent<Camera>();
                if (ReferenceEquals(tCamera, null) || !tCamera.enabled) continue;
                foreach (Component c in g.mComponents.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (!ReferenceEquals(b, null) && b.mStarted && Live(b)) Send(b, "OnPostRender");
                }
            }
        }

        /// <summary>OnBecameVisible/OnBecameInvisible to every script of an object whose renderer comes into or
        /// leaves the view of all enabled cameras (disabled scripts too, as Unity does).</summary>
        static void UpdateVisibility()
        {
            List<Camera> tCameras = new List<Camera>();
            foreach (GameObject g in sObjects)
            {
                Camera tCamera = g.GetComponent<Camera>();
                if (!ReferenceEquals(tCamera, null) && tCamera.enabled && g.activeInHierarchy) tCameras.Add(tCamera);
            }
            foreach (GameObject g in sObjects.ToArray())
            {
                Renderer tRenderer = g.GetComponent<Renderer>();
                if (ReferenceEquals(tRenderer, null) || g.mDestroyed) continue;
                bool tVisible = false;
                if (tRenderer.enabled && g.activeInHierarchy)
                {
                    foreach (Camera tCamera in tCameras)
                    {
                        if (tCamera.Sees(g.transform.position)) { tVisible = true; break; }
                    }
                }
                if (tVisible == tRenderer.mVisible) continue;
                tRenderer.mVisible = tVisible;
                foreach (Component c in g.mComponents.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (!ReferenceEquals(b, null) && b.mAwoken && !b.mDestroyed) Send(b, tVisible ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }

        /// <summary>Active state of the object changed: Awake/OnEnable or OnDisable down its hierarchy; coroutines stop.</summary>
        internal static void ActiveChanged(GameObject pObject, bool pNowActive)
        {
            foreach (Component c in pObject.mComponents.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (ReferenceEquals(b, null) || b.mDestroyed) continue;
                if (pNowActive)
                {
                    if (!b.mAwoken) Awaken(b);
                    else if (b.mEnabled) Send(b, "OnEnable");
                }
                else
                {
                    if (b.mAwoken && b.mEnabled) Send(b, "OnDisable");
                    StopCoroutines(b);
                }
            }
            foreach (Transform tChild in pObject.transform.mChildren.ToArray())
            {
                if (tChild.gameObject.mActiveSelf) ActiveChanged(tChild.gameObject, pNowActive);
            }
        }

        // ---- coroutines ----

        internal static void Step(Coroutine c)
        {
            bool tMore;
            try
            {
                tMore = c.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                tMore = false;
            }
            if (!tMore)
            {
                c.mDone = true;
                return;
            }
            c.mWaitFor = c.mRoutine.Current;
            c.mYieldFrame = Time.sFrameCount;
            WaitForSeconds tWait = c.mWaitFor as WaitForSeconds;
            if (tWait != null) c.mResumeTime = Time.time + tWait.mSeconds;
        }

        static bool Ready(Coroutine c, bool pEndOfFrame)
        {
            if (c.mWaitFor is WaitForEndOfFrame) return pEndOfFrame;
            if (pEndOfFrame || c.mYieldFrame >= Time.sFrameCount) return false;
            if (c.mWaitFor is WaitForSeconds) return Time.time >= c.mResumeTime;
            Coroutine tOther = c.mWaitFor as Coroutine;
            if (tOther != null) return tOther.mDone;
            WWW tWww = c.mWaitFor as WWW;
            if (tWww != null) return tWww.isDone;
            return true;
        }

        static void ResumeCoroutines(bool pEndOfFrame)
        {
            foreach (Coroutine c in sCoroutines.ToArray())
            {
                if (!c.mDone && Ready(c, pEndOfFrame)) Step(c);
            }
            sCoroutines.RemoveAll(c => c.mDone);
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in sCoroutines)
            {
                if (ReferenceEquals(c.mOwner, b)) c.mDone = true;
            }
        }

        // ---- destruction ----

        internal static void DestroyLater(Object pObject)
        {
            if (!sDestroyQueue.Contains(pObject)) sDestroyQueue.Add(pObject);
        }

        static void FlushDestroyed()
        {
            while (sDestroyQueue.Count > 0)
            {
                Object[] tQueue = sDestroyQueue.ToArray();
                sDestroyQueue.Clear();
                foreach (Object o in tQueue) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object pObject)
        {
            if (pObject.mDestroyed) return;
            GameObject tObject = pObject as GameObject;
            Component tComponent = pObject as Component;
            if (!ReferenceEquals(tObject, null))
            {
                DestroyObject(tObject);
            }
            else if (tComponent is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + tComponent.name + "'.");
            }
            else if (!ReferenceEquals(tComponent, null))
            {
                DestroyComponent(tComponent, ReferenceEquals(tComponent.gameObject, null) || tComponent.gameObject.activeInHierarchy);
                if (!ReferenceEquals(tComponent.gameObject, null)) tComponent.gameObject.mComponents.Remove(tComponent);
            }
            else
            {
                pObject.mDestroyed = true;
            }
        }

        static void DestroyComponent(Component pComponent, bool pActive)
        {
            MonoBehaviour b = pComponent as MonoBehaviour;
            if (!ReferenceEquals(b, null))
            {
                if (b.mAwoken && b.mEnabled && pActive) Send(b, "OnDisable");
                if (b.mAwoken) Send(b, "OnDestroy");
                StopCoroutines(b);
                sBehaviours.Remove(b);
            }
            pComponent.mDestroyed = true;
        }

        static void DestroyObject(GameObject pObject)
        {
            if (pObject.mDestroyed) return;
            bool tActive = pObject.activeInHierarchy;
            foreach (Component c in pObject.mComponents.ToArray())
            {
                if (!(c is Transform) && !c.mDestroyed) DestroyComponent(c, tActive);
            }
            foreach (Transform tChild in pObject.transform.mChildren.ToArray()) DestroyObject(tChild.gameObject);
            Transform tTransform = pObject.transform;
            if (!ReferenceEquals(tTransform.mParent, null)) tTransform.mParent.mChildren.Remove(tTransform);
            tTransform.mParent = null;
            tTransform.mDestroyed = true;
            pObject.mDestroyed = true;
            sObjects.Remove(pObject);
        }
    }
}

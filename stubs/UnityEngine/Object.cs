// Stands in for the Unity engine (UnityEngine.dll, Unity 4): Object with its fake null, GameObject, Component,
// Behaviour, MonoBehaviour with coroutines, and the Transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        string mName = "";

        /// <summary>
        /// Reading or setting the name of a destroyed object still works here, while Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public string name { get { return GetName(); } set { SetName(value); } }

        internal virtual string GetName() { return mName; }
        internal virtual void SetName(string pName) { mName = pName; }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) PlayerLoop.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) PlayerLoop.DestroyNow(obj);
        }

        /// <summary>Keeps the root of the object alive through Application.LoadLevel.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject tObject = target as GameObject;
            Component tComponent = target as Component;
            if (!ReferenceEquals(tComponent, null)) tObject = tComponent.gameObject;
            if (ReferenceEquals(tObject, null)) return;
            Transform tRoot = tObject.transform;
            while (!ReferenceEquals(tRoot.mParent, null)) tRoot = tRoot.mParent;
            tRoot.gameObject.mDontDestroyOnLoad = true;
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool tXNull = IsNull(x), tYNull = IsNull(y);
            if (tXNull || tYNull) return tXNull && tYNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (ReferenceEquals(other, null) || !ReferenceEquals(o, null)) return this == o;
            return false;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mDontDestroyOnLoad;
        readonly Transform mTransform;

        public GameObject(string name)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            PlayerLoop.sObjects.Add(this);
        }

        public Transform transform { get { return mTransform; } }

        public Camera camera { get { return GetComponent<Camera>(); } }

        internal bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || !mActiveSelf) return false;
                Transform tParent = mTransform.mParent;
                return ReferenceEquals(tParent, null) || tParent.gameObject.activeInHierarchy;
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject tObject in PlayerLoop.sObjects)
            {
                // The whole name must match here, while Unity's Find takes a name containing '/'
                // as a path down the hierarchy.
                if (tObject.name == name && tObject.activeInHierarchy) return tObject;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Builds the component, attaches it, and (on an active object) calls Awake and OnEnable at once.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type");
                return null;
            }
            Component tComponent = (Component)Activator.CreateInstance(componentType, true);
            tComponent.mGameObject = this;
            mComponents.Add(tComponent);
            MonoBehaviour tBehaviour = tComponent as MonoBehaviour;
            if (!ReferenceEquals(tBehaviour, null))
            {
                PlayerLoop.sBehaviours.Add(tBehaviour);
                if (activeInHierarchy) PlayerLoop.Awaken(tBehaviour);
            }
            return tComponent;
        }

        /// <summary>The first component whose class has the given name.</summary>
        public Component GetComponent(string type)
        {
            foreach (Component tComponent in mComponents)
            {
                if (tComponent.GetType().Name == type) return tComponent;
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component tComponent in mComponents)
            {
                T t = tComponent as T;
                if (!ReferenceEquals(t, null)) return t;
            }
            return null;
        }

        /// <summary>This object's component, else the first one found depth-first among active children.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            if (!activeInHierarchy) return null;
            T t = GetComponent<T>();
            if (!ReferenceEquals(t, null)) return t;
            foreach (Transform tChild in mTransform.mChildren)
            {
                t = tChild.gameObject.GetComponentInChildren<T>();
                if (!ReferenceEquals(t, null)) return t;
            }
            return null;
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool tWasActive = activeInHierarchy;
            mActiveSelf = value;
            if (tWasActive != activeInHierarchy) PlayerLoop.ActiveChanged(this, !tWasActive);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }

        public Transform transform { get { return ReferenceEquals(mGameObject, null) ? null : mGameObject.transform; } }

        public Camera camera { get { return ReferenceEquals(mGameObject, null) ? null : mGameObject.GetComponent<Camera>(); } }

        public Renderer renderer { get { return ReferenceEquals(mGameObject, null) ? null : mGameObject.GetComponent<Renderer>(); } }

        public T GetComponentInChildren<T>() where T : Component
        {
            return ReferenceEquals(mGameObject, null) ? null : mGameObject.GetComponentInChildren<T>();
        }

        internal override string GetName() { return ReferenceEquals(mGameObject, null) ? base.GetName() : mGameObject.name; }

        internal override void SetName(string pName)
        {
            if (ReferenceEquals(mGameObject, null)) base.SetName(pName); else mGameObject.name = pName;
        }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mAwoken;

        /// <summary>A disabled behaviour gets no Update; toggling sends OnEnable/OnDisable.</summary>
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (mAwoken && !mDestroyed && mGameObject.activeInHierarchy) PlayerLoop.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal bool mDone;
        internal object mWaitFor;
        internal int mYieldFrame;
        internal float mResumeTime;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mStarted;

        /// <summary>Runs the routine up to its first yield now; the player loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (ReferenceEquals(mGameObject, null) || !mGameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine tCoroutine = new Coroutine { mOwner = this, mRoutine = routine };
            PlayerLoop.sCoroutines.Add(tCoroutine);
            PlayerLoop.Step(tCoroutine);
            return tCoroutine;
        }

        /// <summary>Starts the parameterless IEnumerator method of that name (private ones too, up the base chain).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo tMethod = PlayerLoop.FindMessage(GetType(), methodName, Type.EmptyTypes);
            if (tMethod == null || !typeof(IEnumerator).IsAssignableFrom(tMethod.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)tMethod.Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            PlayerLoop.StopCoroutines(this);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }

        /// <summary>Setting it keeps the world position, rotation and scale, as Unity 4 does.</summary>
        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (ReferenceEquals(mParent, value)) return;
                Vector3 tPosition = position;
                Quaternion tRotation = rotation;
                Vector3 tScale = lossyScale;
                if (!ReferenceEquals(mParent, null)) mParent.mChildren.Remove(this);
                mParent = value;
                if (!ReferenceEquals(value, null)) value.mChildren.Add(this);
                position = tPosition;
                rotation = tRotation;
                mLocalScale = ReferenceEquals(value, null) ? tScale : Vector3.Divide(tScale, value.lossyScale);
            }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(mParent, null) ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = ReferenceEquals(mParent, null) ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(mParent, null) ? mLocalRotation : Quaternion.Multiply(mParent.rotation, mLocalRotation); }
            internal set { mLocalRotation = ReferenceEquals(mParent, null) ? value : Quaternion.Multiply(Quaternion.Inverse(mParent.rotation), value); }
        }

        internal Vector3 lossyScale
        {
            get { return ReferenceEquals(mParent, null) ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
        }

        internal Vector3 TransformPoint(Vector3 pLocal)
        {
            return position + Quaternion.Rotate(rotation, Vector3.Scale(lossyScale, pLocal));
        }

        internal Vector3 InverseTransformPoint(Vector3 pWorld)
        {
            return Vector3.Divide(Quaternion.Rotate(Quaternion.Inverse(rotation), pWorld - position), lossyScale);
        }

        /// <summary>Runs over a copy of the children, so they may be reparented or destroyed meanwhile.</summary>
        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }
    }
}

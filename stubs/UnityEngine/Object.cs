// Stand-in for Unity's UnityEngine: the base Object, with deferred Destroy and Unity's "fake null".
// The game runs on it here; it plays and renders nothing.
namespace UnityEngine
{
    /// <summary>
    /// Destroy queues a live object with the engine; once the destroyed flag is set, the object
    /// equals null and tests false while its reference stays set. HideFlags has only None and
    /// NotEditable here, unlike Unity's fuller set.
    /// </summary>
    public enum HideFlags
    {
        None = 0,
        NotEditable = 8
    }

    public class Object
    {
        string objectName;

        // Set at the end of the frame in which Destroy was called.
        internal bool destroyed;

        public string name
        {
            get { return NameHolder.objectName; }
            set { NameHolder.objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        // A component's name is its game object's name.
        internal virtual Object NameHolder
        {
            get { return this; }
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject;
            if ((object)gameObject == null && target is Component)
            {
                gameObject = ((Component)target).gameObject;
            }
            if ((object)gameObject == null)
            {
                return;
            }
            Transform root = gameObject.transform;
            while ((object)root.parent != null)
            {
                root = root.parent;
            }
            root.gameObject.keepOnLoad = true;
        }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull)
            {
                return true;
            }
            if (aNull)
            {
                return b.destroyed;
            }
            if (bNull)
            {
                return a.destroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return CompareBaseObjects(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !CompareBaseObjects(a, b);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.destroyed;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}

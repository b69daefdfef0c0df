// Stands in for the engine's Object: the base of every engine object. A destroyed object compares
// equal to null and converts to false, as in the engine.
namespace UnityEngine
{
	public class Object
	{
		internal bool bDestroyed;
		string strName = "";

		public virtual string name
		{
			get { return strName; }
			set { strName = value; }
		}

		static bool Alive(Object o)
		{
			return (object)o != null && !o.bDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
				return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return Alive(o);
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : (other == null && !Alive(this));
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Destroy waits for the end of the frame; DestroyImmediate destroys at once.
		public static void Destroy(Object obj)
		{
			EngineHost.Destroy(obj, false);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.Destroy(obj, true);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
				go.transform.root.gameObject.bDontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if ((object)original == null)
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component)
				return GameObject.Clone(original);
			Object copy = (Object)original.MemberwiseClone();
			copy.bDestroyed = false;
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}

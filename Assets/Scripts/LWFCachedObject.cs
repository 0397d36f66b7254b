using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// LWFExObject that looks up the methods of its class once and keeps them for every object of that class
/// (the event callbacks of FireEvent, whether the class drives its own frames).
/// </summary>
public class LWFCachedObject : LWFExObject
{
	private static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

	/// <summary>The public instance method of this class with that name taking the given parameters (null if none).</summary>
	protected MethodInfo GetCachedMethod(string pName, params Type[] pParameterTypes)
	{
		Type tType = GetType();
		// The key records only the parameter count, not the types: lookups of one name with the
		// same count share whichever method was cached first.
		string tKey = tType.FullName + "." + pName + "(" + pParameterTypes.Length + ")";
		MethodInfo tMethod;
		// The cache is static and shared by every instance, hence the lock.
		lock (sMethods)
		{
			if (!sMethods.TryGetValue(tKey, out tMethod))
			{
				tMethod = tType.GetMethod(pName, BindingFlags.Public | BindingFlags.Instance, null, pParameterTypes, null);
				// A null result is cached too, so a missing method is searched for only once per
				// key.
				sMethods[tKey] = tMethod;
			}
		}
		return tMethod;
	}

	/// <summary>Forgets the looked-up methods (on restart).</summary>
	public static void ClearCache()
	{
		lock (sMethods)
		{
			sMethods.Clear();
		}
	}
}

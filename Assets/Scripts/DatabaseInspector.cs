/*
 * Keeps one process-wide registry of Database objects by name. GetInstance lazily creates the
 * shared instance, Register adds a name once, and Get looks a name up. DestroyInstance drops the
 * instance, so the next GetInstance starts with an empty registry.
 */
using System.Collections.Generic;

public class DatabaseInspector
{
    private static volatile DatabaseInspector mInstance;

    protected Dictionary<string, Jalsato.Ville.Database> mDBs;

    private DatabaseInspector()
    {
        mDBs = new Dictionary<string, Jalsato.Ville.Database>();
    }

    public static DatabaseInspector GetInstance()
    {
        if (null == mInstance)
        {
            mInstance = new DatabaseInspector();
        }
        return mInstance;
    }

    public static void DestroyInstance()
    {
        if (null != mInstance)
        {
            mInstance = null;
        }
    }

    /// <summary>
    /// Returns false and keeps the existing entry when the name is already registered.
    /// </summary>
    public bool Register(string pDBName, Jalsato.Ville.Database pDB)
    {
        if (false == mDBs.ContainsKey(pDBName))
        {
            mDBs[pDBName] = pDB;
            return true;
        }
        return false;
    }

    public Jalsato.Ville.Database Get(string pDBName)
    {
        if (true == mDBs.ContainsKey(pDBName))
        {
            return mDBs[pDBName];
        }
        return null;
    }
}

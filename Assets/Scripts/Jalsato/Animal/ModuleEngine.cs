/*
 * Creates and caches Module instances by name. GetModule returns the cached instance when there is
 * one. Otherwise it resolves the type named by the name plus "Module" through reflection, builds
 * it with the shared Database, and caches it so later calls return the same object.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;

namespace Jalsato.Animal
{
    //モジュール管理クラス
    public class ModuleEngine
    {
        //ランタイムモジュール
        private Dictionary<string, Module> mModules;

        private Database mDB;

        public ModuleEngine(Database pDB)
        {
            mDB = pDB;
            mModules = new Dictionary<string, Module>();
        }

        public Module GetModule(string pName)
        {
            //モジュールの存在チェック
            if (mModules.ContainsKey(pName))
            {
                return mModules[pName];
            }
            else
            {
                //モジュールの存在チェック
                string tName = pName + "Module";
                // Type.GetType with a name that has no assembly qualifier searches only the
                // calling assembly and mscorlib, so pName must include any namespace; for example,
                // "Foo" looks for a type called "FooModule".
                Type tType = Type.GetType(tName);
                if (tType == null)
                {
                    throw new Exception(pName + "Module does not exist");
                }

                //モジュールに変換するのに失敗
                Module tOutput = Activator.CreateInstance(tType, mDB) as Module;
                if (tOutput == null)
                {
                    throw new Exception(pName + "Module is not a Module derivative");
                }

                mModules[pName] = tOutput;
                return tOutput;
            }
        }
    }
}

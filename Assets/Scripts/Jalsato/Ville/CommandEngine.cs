/*
 * Holds a single command dispatcher. Execute runs the command registered under a name in
 * mCommandMap and returns its result. An unknown name goes to the base class's Execute, whose
 * result is discarded, is then raised as a SoundEngine event, and null is returned.
 */
using System.Collections.Generic;

namespace Jalsato.Ville
{
    public class CommandEngine : CommandEngineBase
    {
        protected CommandEngine()
        {
            // The map starts empty, and nothing in this class adds entries to it.
            mCommandMap = new Dictionary<string, CommandBase>();
        }

        private static CommandEngine mInstance = null;
        /// <summary>
        /// インスタンスを返す
        /// </summary>
        /// <returns>インスタンス</returns>
        public static CommandEngine GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CommandEngine();
            }
            return mInstance;
        }
        public static void DestroyInstance()
        {
            if (mInstance != null)
            {
                mInstance = null;
            }
        }
        
        protected Dictionary<string, CommandBase> mCommandMap;

        public override object Execute(string pCommandName, object pData)
        {
            if (mCommandMap.ContainsKey(pCommandName))
            {
                // Only registered commands can return a value to the caller.
                return mCommandMap[pCommandName].Run(pData);
            }
            else
            {
                base.Execute(pCommandName, pData);

                SoundEngine.GetInstance().Event(pCommandName);
            }
            
            return null;
        }

        public void Initialize()
        {
        }
    }
}

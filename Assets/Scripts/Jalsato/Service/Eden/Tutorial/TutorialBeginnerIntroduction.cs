/*
 * Runs the opening of the beginner tutorial. It waits for the island to load, switches to the main
 * top menu and pauses three seconds. The girl character then appears and four greeting messages
 * are shown one after another. A final step hides the dialog and logs the INTRODUCTION checkpoint.
 * UpdateResult performs only the island load that the first step waits for.
 */
using System;
using Jalsato.Framework;
using Jalsato.Ville;

namespace Jalsato.Service.Eden.Tutorial
{
    public class TutorialBeginnerIntroduction : TutorialBeginnerBase
    {
        public TutorialBeginnerIntroduction()
        {
            // Steps run in array order, starting with the island load.
            this.mSteps = new Step[]
                {
                    #region (2) load island
                    new Step.Builder()
                        .AddActionAsTrigger(new LoadIsland())
                        .Build()
                    ,
                    #endregion (2) load island

                    #region (3) ゴリラと挨拶をする

                    new Step.Builder()
                        .SetState("Menu.Main.Top")
                        .AddActionAsTrigger(new Timer(3))
                        .Build()
                    ,

                    new Step.Builder()
                        .AddActionAsTrigger(new Girl(Dialog.Position.BottomLeft, Dialog.Request.Show))
                        .Build()
                    ,

                    new Step.Builder()
                        .AddActionAsTrigger(new Message(getMessage("Introduction_Greeting"), Dialog.Position.BottomLeft))
                        .Build()
                    ,
                    new Step.Builder()
                        .AddActionAsTrigger(new Message(getMessage("Introduction_Greeting2"), Dialog.Position.Inherit))
                        .Build()
                    ,
                    new Step.Builder()
                        .AddActionAsTrigger(new Message(getMessage("Introduction_Greeting3"), Dialog.Position.Inherit))
                        .Build()
                    ,
                    new Step.Builder()
                        .AddActionAsTrigger(new Message(getMessage("Introduction_Starting"), Dialog.Position.Inherit))
                        .Build()
                    ,
                    new Step.Builder()
                        .AddActionAsTrigger(new Message())
                        .AddAction(new Girl())
                        .AddPostAction(new Action(() => {
                            // Logs the INTRODUCTION checkpoint once the dialog and character are
                            // hidden.
                            Logger.Trace.Progress.Add(Logger.Trace.Progress.CheckPoint.INTRODUCTION);
                        }))
                        .Build()
                    ,
            #endregion(3) ゴリラと挨拶をする
                };
        }

        /// <summary>
        /// Calls LoadIsland.Load() directly, the same loading the first step waits for.
        /// </summary>
        public override void UpdateResult()
        {
            LoadIsland.Load();
        }
    }
}

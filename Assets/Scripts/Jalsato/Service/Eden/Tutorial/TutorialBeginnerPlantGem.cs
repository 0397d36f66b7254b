/*
 * Defines the plant-gem beginner tutorial as an ordered array of steps. Three plants of the first
 * shop plant are laid in a column, and then the player picks each one and presses the magic berry
 * button, with a gem effect after each press. After the first gem, the guide character talks about
 * gems and collecting, then hides, so the last two picks run without dialog. UpdateResult takes
 * three gems, one for each of the three presses.
 */
using System;

namespace Jalsato.Service.Eden.Tutorial
{
    /// <summary>
    /// Only the constructor, which fills the inherited mSteps array, and UpdateResult are defined
    /// here.
    /// </summary>
    public class TutorialBeginnerPlantGem : TutorialBeginnerBase
    {
        public TutorialBeginnerPlantGem()
        {
            mSteps = new Step []{
                // ステップ 1
                new  Step.Builder().
                    AddAction( new Girl( Dialog.Position.TopLeft, Dialog.Request.Show ) ).
                    AddAction( new Message( string.Empty, Dialog.Position.TopLeft ) ).
                    AddActionAsTrigger( new MoveCamera( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y ) ).
                    AddAction( new Simple( delegate {
                        // Lays three plants one cell apart in Y, at (21, 18), (21, 17) and (21,
                        // 16) from the drag constants, with instance ids 1, 2 and 3. Steps 2, 13
                        // and 16 pick those same cells and ids, so the offsets here and there must
                        // change together.
                        putPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y, getFirstPlantMasterId(), 1, true );
                        putPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y - 1, getFirstPlantMasterId(), 2, true );
                        putPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y - 2, getFirstPlantMasterId(), 3, true );
                    } ) ).
                    Build(),
                // ステップ 2
                new  Step.Builder().
                    AddAction( new Message( getMessage( "PlantGem_PlantInfo" ), Dialog.Position.TopLeft ) ).
                    AddActionAsTrigger( new PickPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y, 1 ) ).
                    Build (),
                // ステップ 3
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "PlantGem_CantWait" ), Dialog.Position.Inherit ) ).                 
                    AddAction( new FakePlantTime() ).
                    Build(),
                // ステップ 4
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "PlantGem_WhatGemIs" ), Dialog.Position.Inherit ) ).
                    AddAction( new Simple( delegate {
                        // Turns the plant info frame on while gems are explained; step 5 turns it
                        // off again once its berry-press trigger is in place.
                        new PresentationMenuSubInfoPlantModule().SetTutorialFrame( true );
                    } ) ).
                    AddAction( new FakePlantTime() ).
                    Build(),
                // ステップ 5
                new  Step.Builder().
                    AddAction( new Message( getMessage( "PlantGem_UseGem" ), Dialog.Position.Inherit ) ).
                    AddActionAsTrigger( new MagicberryPress() ).
                    AddAction( new Simple( delegate {
                        new PresentationMenuSubInfoPlantModule().SetTutorialFrame( false );
                    } ) ).
                    AddAction( new FakePlantTime() ).
                    Build(),
                // ステップ 6
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    Build (),
                // ステップ 7
                new  Step.Builder().
                    AddActionAsTrigger( new PlantGemEffect() ).
                    Build (),
                // ステップ 8
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "PlantGem_Congratulation" ), Dialog.Position.TopLeft ) ).
                    AddAction( new Girl( Dialog.Position.TopLeft, Dialog.Request.Show ) ).
                    Build(),
                // ステップ 9
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "PlantGem_Book" ), Dialog.Position.Inherit ) ).
                    Build (),
                // ステップ 10
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "PlantGem_EncourageCollection" ), Dialog.Position.Inherit ) ).
                    Build(),
                // ステップ 11
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "PlantGem_CompleteAll").Replace( "#{PlantName}", getFirstPlantName() ), Dialog.Position.Inherit ) ).
                    Build(),
                // ステップ 12
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    Build() ,
                // ステップ 13
                new  Step.Builder().
                    AddActionAsTrigger( new PickPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y - 1, 2 ) ).
                    Build(),
                // ステップ 14
                new  Step.Builder().
                    AddActionAsTrigger( new MagicberryPress() ).
                    AddAction( new Simple( delegate {
                        // Clears the info frame after the second press, as step 5 does for the
                        // first.
                        new PresentationMenuSubInfoPlantModule().SetTutorialFrame( false );
                    } ) ).
                    AddAction( new FakePlantTime() ).
                    Build(),
                // ステップ 15
                new  Step.Builder().
                    AddActionAsTrigger( new PlantGemEffect() ).
                    Build(),
                // ステップ 16
                new  Step.Builder().
                    AddActionAsTrigger( new PickPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y - 2, 3 ) ).
                    Build(),
                // ステップ 17
                new  Step.Builder().
                    AddActionAsTrigger( new MagicberryPress() ).
                    AddAction( new Simple( delegate {
                        // Same as step 14, for the third plant at (21, 16).
                        new PresentationMenuSubInfoPlantModule().SetTutorialFrame( false );
                    } ) ).
                    AddAction( new FakePlantTime() ).
                    Build(),
                // ステップ 18
                new  Step.Builder().
                    AddActionAsTrigger( new PlantGemEffect() ).
                    AddPostAction( delegate {
                        // The PLANT_GEM checkpoint is added in the post action of step 18, whose
                        // trigger is the third gem effect.
                        Logger.Trace.Progress.Add( Logger.Trace.Progress.CheckPoint.PLANT_GEM );
                    } ).
                    Build(),
            };
        }

        #region UpdateResult
        /// <summary>
        /// Deducts 3 gems, matching the three MagicberryPress triggers in steps 5, 14 and 17; a
        /// change to the number of presses needs a change to this count.
        /// </summary>
        public override void UpdateResult () 
        {
            (new TutorialUserModule()).SubGem(3);
        }
        #endregion
    }
}

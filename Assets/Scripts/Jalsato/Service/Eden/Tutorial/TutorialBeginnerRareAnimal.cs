/*
 * Defines the rare-animal beginner tutorial as an array of steps. It first places a full-grown
 * plant and the encounter animal, then plants the gift seed at (21, 17) and plays its completion
 * effect. The player then presses the animal icon and enters an encounter. The guide explains
 * throwing nuts and waits on encounter events through to an escape, then walks through using a
 * magic berry with a popup that throws a gem. It ends by setting the encounter up with
 * SetForTutorialAnimalMax. UpdateResult charges the gems required by animal 22.
 */
using System;
using System.Collections.Generic;
using Jalsato.Ville;
using UnityEngine;

namespace Jalsato.Service.Eden.Tutorial
{
    /// <summary>
    /// Like the other beginner tutorials here, it only fills mSteps in its constructor and
    /// overrides UpdateResult.
    /// </summary>
    public class TutorialBeginnerRareAnimal : TutorialBeginnerBase
    {
        public TutorialBeginnerRareAnimal()
        {
    		// Grid cell (21, 17), used only as the display position of the temporary gift plant in
    		// step 3. It is the same cell as ANIMAL_POSITION_Y − 3, where the real gift plant is
    		// put.
    		GridPosition plantPosition = new GridPosition( 21, 17 );
    		
	        mSteps = new Step []{
	            // ステップ 1
	            new  Step.Builder().
	                AddAction( new Message( string.Empty, Dialog.Position.BottomLeft ) ).
	                AddActionAsTrigger( new Girl( Dialog.Position.BottomLeft, Dialog.Request.Show ) ).
	                AddAction( new Simple(
	                    delegate {
                            // Put fully grown 2nd member plant immediately without animation
                            putCompletePlant(
                                TutorialDefine.ANIMAL_POSITION_X, TutorialDefine.ANIMAL_POSITION_Y - 2, 
                                getPlantMasterIdByShopIndex( TutorialDefine.SHOP_ANIMAL_PLANT_INDEX ), 
                                TutorialDefine.ANIMAL_INSTANCE_ID );
                                // Runs after the full-grown plant from shop index 1 is placed at
                                // (21, 18) with instance id 1, and adds the encounter animal
                                // through TutorialBeginnerAnimalEncounter only when one does not
                                // already exist.
                                TutorialBeginnerAnimalEncounter.PlaceAnimalUnlessExists();
                        } ) ).
	                Build(),
	            // ステップ 2
				new  Step.Builder().
				    AddActionAsTrigger( new Message( getMessage( "RareAnimal_WhatRareIs" ), Dialog.Position.Inherit ) ).
					Build(),
                // ステップ 3
                new  Step.Builder().
                    AddAction( new Message( getMessage( "RareAnimal_SeedGiven" ), Dialog.Position.Inherit ) ).
                    AddAction( new Simple( 
                        delegate {
                            // デフォルトPlantデータを取得
                            PresentationPlantModel presentation = PresentationPlantModel.Get( -1, true );
                            
                            // 赫下石を内部で更新
                            presentation.Id = -1;
                            // Writes the default plant presentation record, id −1, as the gift
                            // seed: master id GIFT_PLANT, growth 1, at (21, 17). It is saved here,
                            // and the post action of this step clears it again.
                            presentation.Type = 3;
                            presentation.MasterId = TutorialDefine.GIFT_PLANT;
                            presentation.Position = plantPosition.ToPosition();
                            presentation.Growth     = 1;
                            presentation.IsCreatedFirst = true;
                            presentation.Save( true );
                        } ) ).
                    // Dialogをきれいに去らせるためときつ뜡Timer。 Wait 1 sec to go gracefully.
                    AddActionAsTrigger( new Timer( 1 ) ).
                    // 表示上は、赫下石を消去(消さないと図鑑で移動できる)
                    AddPostAction( delegate {
                        // Clears the id −1 record saved above, then puts the real gift plant at
                        // (21, 17) with instance id 2. Step 4 waits on that same id for its
                        // completion effect.
                        PresentationPlantModel.Get( -1, true ).Clear(true);
                        new TutorialUserModule().PutPlant( TutorialDefine.ANIMAL_POSITION_X, TutorialDefine.ANIMAL_POSITION_Y - 3, TutorialDefine.GIFT_PLANT, 1, TutorialDefine.RARE_ANIMAL_INSTANCE_ID );
                    } ).
                    Build(),
                // ステップ 4
                new  Step.Builder().
                    AddActionAsTrigger( new PlantCompleteEffect( TutorialDefine.RARE_ANIMAL_INSTANCE_ID  ) ).
                    AddPostAction( delegate {
                        // 初期アニメを見せたいので押下できないようにしていた。もう押下OK。

                        // animal
                        ViewEngine.GetInstance().BlockInteraction( EdenConstants.ANIMAL_HUNT, false );
                        // 右上の図鑑アイコン登録
                        new PlantModule().AddAnimalIconAction( TutorialDefine.RARE_ANIMAL_INSTANCE_ID );
                    } ).
                    Build(),
                // ステップ 5
                new  Step.Builder().
                    AddActionAsTrigger( new AnimalIconPress() ).
                    AddAction( new Simple( delegate {
                        // Cell (21, 17) of the gift plant, converted to a world position.
                        Vector3 pos = ( new GridPosition( TutorialDefine.ANIMAL_POSITION_X, TutorialDefine.ANIMAL_POSITION_Y - 3 ) ).ToPosition();
                        // Anchors the tutorial element for instance id 2 at the plant's position,
                        // offset in y by seven grid heights, and then unlocks ANIMAL_HUNT
                        // interaction. The second delegate removes the element by the same id.
                        new PresentationTutorialElementModule().Set( TutorialDefine.RARE_ANIMAL_INSTANCE_ID, 0, "S", pos.x, pos.y + GridPosition.MAP_GRID_HEIGHT * 7 );

                        // Unlock図訳
                        ViewEngine.GetInstance().UnlockInteraction( EdenConstants.ANIMAL_HUNT, true );
                    }, delegate {
                        new PresentationTutorialElementModule().Remove( TutorialDefine.RARE_ANIMAL_INSTANCE_ID );
                    } ) ).
                    Build(),
                // ステップ 6
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    Build(),
                // ステップ 7
                new  Step.Builder().
                    AddActionAsTrigger( new WaitEvent( TutorialEvent.Animal_Start ) ).
                    Build(),
                // ステップ 8
                new  Step.Builder().
                    AddActionAsTrigger( new AnimalEvent( TutorialEvent.WindowAnimalEncounter_HeartsShowEnd) ).
                    Build(),
                // ステップ 9
                new  Step.Builder().
                    AddActionAsTrigger( new Timer( 1.0f ) ).
                    Build(),
                // ステップ 10
                    new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "RareAnimal_Coming" ), Dialog.Position.TopLeft ) ).
                    AddAction( new Girl( Dialog.Position.TopLeft, Dialog.Request.Show ) ).
                    Build(),
                // ステップ 11
                new  Step.Builder().
				    AddActionAsTrigger( new Message( getMessage( "RareAnimal_UseNuts" ),Dialog.Position.TopLeft ) ).
                    AddAction( new Girl( Dialog.Position.TopLeft, Dialog.Request.Show ) ).
                    AddAction( new Simple( delegate() {
                        // Frame 1 appears with the nuts explanation; step 12 dismisses it and
                        // shows arrow 1 when the dialog hides.
                        new PresentationWindowAnimalEncounterModule().ShowTutorialFrame1();
                    } ) ).
                    Build(),
                // ステップ 12
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    AddAction( new Simple( delegate() {
                        // The frame and the arrow are swapped together here. Arrow 1 is shown
                        // again in step 15 for the second throw.
                        new PresentationWindowAnimalEncounterModule().DismissTutorialFrame1();
                        new PresentationWindowAnimalEncounterModule().ShowTutorialArrow1();
                            } ) ).
                        Build(),
                // ステップ 13
                new  Step.Builder().
                    AddActionAsTrigger( new AnimalEvent( TutorialEvent.WindowAnimalEncounter_UIShowAfterThrowEnd) ).
                    Build(),
                // ステップ 14
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "RareAnimal_ThrowMore" ), Dialog.Position.BottomLeft ) ).
                    AddAction( new Girl( Dialog.Position.BottomLeft, Dialog.Request.Show ) ).
                    Build(),
                // ステップ 15
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    AddAction( new Simple( delegate() {
                         // Arrow 1 again, for the throw whose escape event the next step waits on.
                         new PresentationWindowAnimalEncounterModule().ShowTutorialArrow1();
                            } ) ).
                    Build(),
                // ステップ 16
                new  Step.Builder().
                    AddActionAsTrigger( new AnimalEvent( TutorialEvent.WindowAnimalEncounter_EscapeEnd) ).
                    Build(),
                // ステップ 17
                new  Step.Builder().
                    AddAction( new Message( string.Empty, Dialog.Position.BottomLeft ) ).
                    AddActionAsTrigger( new Girl( Dialog.Position.BottomLeft, Dialog.Request.Show ) ).
                    Build(),
                // ステップ 18
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "RareAnimal_AnimalGone" ), Dialog.Position.Inherit ) ).
                    AddAction( new Simple( delegate() {
    		                 // ANIMAL_HUNT interaction is unlocked again here, as in step 5, after
    		                 // the animal has gone.
    		                 ViewEngine.GetInstance().UnlockInteraction( EdenConstants.ANIMAL_HUNT, true );
                            } ) ).
                    Build(),
                // ステップ 19 -- ここからマジックベリーの使い方。
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "RareAnimal_WhatShouldDo" ), Dialog.Position.Inherit ) ).
                    Build(),
                // ステップ 20
                new  Step.Builder().
                    AddActionAsTrigger( new Message(getMessage( "RareAnimal_UseGem" ),Dialog.Position.Inherit) ).
                    Build(),
                // ステップ 21
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    Build(),
                // ステップ 22
                    new  Step.Builder().
                    AddActionAsTrigger( new AnimalEvent( TutorialEvent.WindowAnimalEncounter_UIShowAfterThrowEnd) ).
                    AddAction( new Simple( delegate {
                        // use magicBerry popup
                        UserStatusModel userStatus = UserStatusModel.Get( true );
                        // Reads the current hunt from AnimalHuntEngine to find the encounter's
                        // animal, whose master record supplies the gem cost shown in the popup.
                        AnimalHuntModel animalHuntModel = AnimalHuntEngine.GetInstance().GetAnimalHuntModel();
                        MasterAnimalModel masterAnimal = MasterAnimalModel.Get( animalHuntModel.AnimalMasterId );
                        string message = MasterTextModel.GetMessage( "WindowAnimalEncounter_Popup_MagicBerry_Use" );
                        
                        // The popup is built from that required gem count and the player's current
                        // gem total. Of its callbacks, one unlocks ANIMAL_HUNT interaction again
                        // and another throws a gem through the encounter module; the remaining
                        // slots are null.
                        ViewEngine.GetInstance().ShowPopup(
                            LwfPopupWindow.WindowType.M,
                            LwfPopupWindow.BackgroundType.MAGICBERRY_USE2,
                            LwfPopupWindow.Label.SHOW_OK_CANCEL,
                            message,
                            MasterTextModel.GetMessage( "WindowAnimalEncounter_Popup_MagicBerry_Use_Note" ),
                            string.Empty, string.Empty,
                            masterAnimal.RequiredGem, 0, userStatus.Gem, 0, 0, 0, -1, -1,
                            null,
                            null,
                            delegate() {
                                ViewEngine.GetInstance().UnlockInteraction( EdenConstants.ANIMAL_HUNT, true );
                            },
                            null,
                            delegate() {
                                // Throw gem
                                new PresentationWindowAnimalEncounterModule().ThrowGem();
                            },
                            null, null, false, false, null,
                            null, null );
                    } ) ).
                    Build(),
                // ステップ 23
                new  Step.Builder().
                    AddAction( new Message( string.Empty, Dialog.Position.BottomLeft ) ).
                    AddActionAsTrigger( new Girl( Dialog.Position.BottomLeft, Dialog.Request.Show ) ).
                    AddAction( new Simple( delegate {
                        // Hearts are shown through ShowStaticHearts as the guide returns at
                        // BottomLeft.
                        new PresentationWindowAnimalEncounterModule().ShowStaticHearts();
                    } ) ).
                    Build(),
                // ステップ 24
                new  Step.Builder().
                AddActionAsTrigger( new Message( getMessage( "RareAnimal_UseNutsAgain" ), Dialog.Position.Inherit ) ).
                    Build(),
                // ステップ 25
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    AddAction( new Simple( delegate() {
                        // SetForTutorialAnimalMax runs as the dialog hides; the RARE_ANIMAL
                        // checkpoint follows in the post action of this final step.
                        new PresentationWindowAnimalEncounterModule().SetForTutorialAnimalMax();
                    } ) ).
                    AddPostAction( delegate () {
						Logger.Trace.Progress.Add( Logger.Trace.Progress.CheckPoint.RARE_ANIMAL );
					} ).
                    Build(),
                   };
        }
        
        #region UpdateResult
        public override void UpdateResult () 
        {
            // Charges the gems required by TUTORIAL_RARE_ANIMAL_ID, which is 22. The step 22 popup
            // reads its cost from the current hunt's animal.
            MasterAnimalModel model = MasterAnimalModel.Get( TutorialDefine.TUTORIAL_RARE_ANIMAL_ID );
            
            // マジックベリー
            (new TutorialUserModule()).SubGem( model.RequiredGem );
        }

        #endregion
    }
}

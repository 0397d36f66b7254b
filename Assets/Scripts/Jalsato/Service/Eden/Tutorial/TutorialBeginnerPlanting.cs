/*
 * Defines the planting beginner tutorial as an array of steps. The camera moves to the start tile
 * (22, 22), the guide asks for a vacant tile, the first shop plant is highlighted, and the
 * tutorial waits for it to be chosen. The plant is then dragged to the drag cell and confirmed
 * three times, and each OK press records a plant one Y lower than the last. After that the guide
 * covers the plant limit, a cancel press and the coin field. UpdateResult charges the price of the
 * three plants.
 */
using System;

namespace Jalsato.Service.Eden.Tutorial
{
    public class TutorialBeginnerPlanting : TutorialBeginnerBase
    {
        public TutorialBeginnerPlanting()
        {
            // The Simple actions in steps 6, 16 and 21 take two delegates: the first switches a
            // highlight on, and the second passes false to switch it off again.
            mSteps = new Step [] {
                // ステップ 1
                new  Step.Builder().
                    // For filling "Menu.Main.Top" state in ViewEngine at the beggning of this tutorial.
                    SetState( "Menu.Main.Top" ).
                    AddActionAsTrigger( new MoveCamera( TutorialDefine.START_POSITION_X, TutorialDefine.START_POSITION_Y ) ).
                    Build(),
                // ステップ 2
                new  Step.Builder().
                    AddActionAsTrigger( new Girl( Dialog.Position.TopLeft, Dialog.Request.Show ) ).
                    AddAction( new Message( string.Empty, Dialog.Position.TopLeft ) ).
                    Build(),
                // ステップ 3
                new  Step.Builder().
                    AddAction( new Message( getMessage( "Planting_ChoosingLocation" ), Dialog.Position.TopLeft ) ).
                    AddActionAsTrigger( new PickVacant( TutorialDefine.START_POSITION_X, TutorialDefine.START_POSITION_Y ) ).
                    AddPostAction( delegate {  
                        // ショップボタン抑止
                        TutorialEngine.GetInstance().IsInteractive = false;
                    } ).
                    Build(),
                // ステップ 4
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    Build(),
                // ステップ 5
                new  Step.Builder().
                    AddActionAsTrigger( new Girl( Dialog.Position.BottomLeft, Dialog.Request.Show ) ).
                    Build(),
                // ステップ 6
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "Planting_CoinRequired" ), Dialog.Position.BottomLeft ) ).
                    AddAction( new Simple(
                        delegate {
                            // ショップ左にコインを強調
                            new PresentationMenuMainShopPlantModule().SetIndexEffect( TutorialDefine.SHOP_PLANT_INDEX, true );
                        }, 
                        delegate {
                            // 強調を解除
                            new PresentationMenuMainShopPlantModule().SetIndexEffect( TutorialDefine.SHOP_PLANT_INDEX, false );
                        }  
                      ) ).
                    Build(),
                // ステップ 7
                new  Step.Builder().
                    AddAction( new Message( getMessage( "Planting_ChoosingPlant" ).Replace( "#{PlantName}", getFirstPlantName() ), Dialog.Position.Inherit ) ).
                    AddAction( new Simple( delegate() {
                        // Sets IsInteractive back to true after step 3's post action cleared it,
                        // so steps 4 to 6 run with it false. It is set again in the same step as
                        // the PickItem trigger.
                        TutorialEngine.GetInstance().IsInteractive = true;
                    } ) ).
                    AddActionAsTrigger( new PickItem( 0, -1, -1 ) ).
                    Build(),
                // ステップ 8
                new  Step.Builder().
                    AddAction( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    AddActionAsTrigger( new Timer( 1 ) ).
                    Build(),
                // ステップ 9
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "Planting_MovingPlant" ), Dialog.Position.BottomLeft, true ) ).
                    AddAction( new Girl( Dialog.Position.BottomLeft, Dialog.Request.Show ) ).        
                    Build(),
                // ステップ 10
                new  Step.Builder().
                    AddActionAsTrigger( new MovePlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y ) ).
                    Build(),
                // ステップ 11
                new  Step.Builder().
                    AddAction( new Message( getMessage( "Planting_ConfirmingPlant" ), Dialog.Position.Inherit ) ).
                    AddActionAsTrigger( new ConfirmPlant( TutorialEvent.MapConfirmNormal_OkPress ) ).
                    AddPostAction( delegate {
                        // Records the first plant at (21, 18) with instance id 1 once OK is
                        // pressed. Steps 14 and 15 add ids 2 and 3 at Y − 1 and Y − 2, the same
                        // cells the plant-gem tutorial fills.
                        putPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y, getFirstPlantMasterId(), 1, false );
                    } ).
                    Build(),
                // ステップ 12
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "Planting_PlantMore" ).Replace( "#{PlantName}", getFirstPlantName() ), Dialog.Position.Inherit ) ).
                    Build(),
                // ステップ 13
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    Build(),
                // ステップ 14
                new  Step.Builder().
                    AddActionAsTrigger( new ConfirmPlant( TutorialEvent.MapConfirmNormal_OkPress ) ).
                    AddPostAction( delegate {
                        // Second OK press: instance id 2 at (21, 17), with the dialog already
                        // hidden by step 13.
                        putPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y - 1, getFirstPlantMasterId(), 2, false );
                    } ).
                    Build(),
                // ステップ 15
                new  Step.Builder().
                    AddActionAsTrigger( new ConfirmPlant( TutorialEvent.MapConfirmNormal_OkPress ) ).
                    AddPostAction( delegate {
                        // Third OK press: instance id 3 at (21, 16); step 16 then shows the
                        // plant-limit message.
                        putPlant( TutorialDefine.DRAG_POSITION_X, TutorialDefine.DRAG_POSITION_Y - 2, getFirstPlantMasterId(), 3, false );
                    } ).
                    Build(),
                // ステップ 16
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "Planting_PlantMax" ), Dialog.Position.BottomLeft ) ).
                    AddAction( new Girl( Dialog.Position.BottomLeft, Dialog.Request.Show ) ).
                    AddAction( new Simple( delegate() {
                        // 阿波耶を注目させる
                        new PresentationInfoPlantModule().SetTutorialEffect( true );
                    }, delegate() {
                        // Second half of step 16's Simple, turning off the effect the first
                        // delegate enabled.
                        new PresentationInfoPlantModule().SetTutorialEffect( false );
                    } ) ).
                    Build(),
                // ステップ 17
                new  Step.Builder().
                    AddActionAsTrigger( new MoveCamera( TutorialDefine.START_POSITION_X + 2, TutorialDefine.DRAG_POSITION_Y ) ).
                    Build(),
                // ステップ 18
                new  Step.Builder().
                    AddAction( new Message( getMessage( "Planting_PressCancel" ), Dialog.Position.Inherit ) ).
                    AddActionAsTrigger( new ConfirmPlant( TutorialEvent.MapConfirmNormal_CancelPress ) ).
                    Build(),
                // ステップ 19
                new  Step.Builder().
                    AddActionAsTrigger( new Message( Dialog.Request.Hide ) ).
                    AddAction( new Girl( Dialog.Request.Hide ) ).
                    Build(),
                // ステップ 20
                new  Step.Builder().
                    AddActionAsTrigger( new Timer( 0.7f ) ).
                    Build(),
                // ステップ 21
                new  Step.Builder().
                    AddActionAsTrigger( new Message( getMessage( "Planting_CoinField" ), Dialog.Position.TopLeft ) ).
                    AddAction( new Girl( Dialog.Position.TopLeft, Dialog.Request.Show ) ).
                    AddAction( new Simple( delegate() {
                        // 突き出し
                        new PresentationInfoMainModule().SetTutorialEffectLp( true );
                    }, delegate() {
                        // Turns off the LP effect that the first delegate switched on.
                        new PresentationInfoMainModule().SetTutorialEffectLp( false );
                    } ) ).
                    AddPostAction( delegate {
                        // The PLANTING checkpoint is added in the post action of step 21, the last
                        // step in the array.
                        Logger.Trace.Progress.Add( Logger.Trace.Progress.CheckPoint.PLANTING );
                    }).
                    Build(),
            };
        }
        #region UpdateResult
        public override void UpdateResult () 
        {
            // Charges three times the price returned for the first plant master id with a count of
            // 1, once for each plant recorded in steps 11, 14 and 15. For a price of 10, the
            // player loses 30 points.
            new TutorialUserModule().SubPoint( getPrice( getFirstPlantMasterId(), 1 ) * 3 );
        }

        #endregion
    }
}

/*
 * Holds grid coordinates, instance ids, wait values, shop indexes and counts that the tutorial
 * steps share as constants.
 */
namespace Jalsato.Service.Eden
{
	public class TutorialDefine
	{
	    // 初期植え付け位置
        public const int START_POSITION_X = 22;
        public const int START_POSITION_Y = 22;
        // ドラッグ位置
        public const int DRAG_POSITION_X = 21;
        /// <summary>
        /// The drag cell (21, 18) is where the first plant goes; the planting and plant-gem
        /// tutorials use Y − 1 and Y − 2 for the second and third plants.
        /// </summary>
        public const int DRAG_POSITION_Y = 18;
        // 触れない場所
        public static System.Collections.Generic.List<GridPosition> DISABLE_OBJECT = new System.Collections.Generic.List<GridPosition>() {
            new GridPosition( 20, 16 ),
            new GridPosition( 20, 17 ),
            new GridPosition( 20, 18 ),
            new GridPosition( 20, 19 ),
            new GridPosition( 21, 16 ),
            new GridPosition( 21, 19 ),
            new GridPosition( 22, 16 ),
            new GridPosition( 22, 17 ),
            new GridPosition( 22, 18 ),
            new GridPosition( 22, 19 ),
            new GridPosition( 17, 17 ),
            new GridPosition( 18, 18 )
        };

        // 移動位置
        public const int SUPPORT_POSITION_X = 18;
        public const int SUPPORT_POSITION_Y = 18;

        // カメラオフセット
        public const int CAMERA_OFFSET = 1;

        // 種インスタンスID
        public const long PLANT_INSTANCE_ID = 1;
        // ハートウエイト
        public const long WAIT_FOR_SHOW_HEARTS = 1;
        // レア展開ウエイト
        public const long WAIT_FOR_SHOW_RARITY_RARE_STARS = 3;
        public const long WAIT_FOR_SHOW_RARITY_STARS = 2;
        //--[begin animalEnconter]----------------
        public const int TUTORIAL_ANIMAL_ID = 1;
        public const int TUTORIAL_RARE_ANIMAL_ID = 22;
        public const long ANIMAL_INSTANCE_ID = 1;
        public const int ANIMAL_POSITION_X = 21;
        /// <summary>
        /// The rare-animal tutorial works from offsets of (21, 20): Y − 2 gives the grown plant at
        /// (21, 18), and Y − 3 gives the gift plant at (21, 17).
        /// </summary>
        public const int ANIMAL_POSITION_Y = 20;
        /// <summary>
        /// Instance id 2 links the gift plant, its completion effect, the animal icon and the
        /// tutorial element in the rare-animal tutorial.
        /// </summary>
        public const long RARE_ANIMAL_INSTANCE_ID = 2;
        public const int RARE_ANIMAL_POSITION_X = 22;
        public const int RARE_ANIMAL_POSITION_Y = 20;
        // カーソル
        public const int CURSOR_ID = 1;
        public const int ARROW_ID = 2;

        // カメラサイズ
        public const float TUTORIAL_CAMERA_ORTHOGRAPHICSIZE = 1.0f;
        // ショップ植え付けインデックス
        public const int SHOP_PLANT_INDEX = 0;
        /// <summary>
        /// Index 1 selects the plant placed fully grown in the first step of the rare-animal
        /// tutorial; index 0 is the one highlighted in the planting tutorial.
        /// </summary>
        public const int SHOP_ANIMAL_PLANT_INDEX = 1;
        // アルパカ獲得必要マジックベリー
        public const int GEM_REQUIRED = 1;
        
        // マジックベリー付与数
        public const int GEM_GIVEN = 300;

        // ギフトの種
        public const int GIFT_PLANT = 7;     // 赤下石

        // 土地拡張の解放キャパシティ
        public const int PLANT_CAPACITY_AFTER_TUTORIAL = 5;
        // 島解放
        public const int ISLAND_ID = 1;
	}
}

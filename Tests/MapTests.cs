// Tests of the map input: a tap picks the map element under it, a drag moves the active one while movable.
using System;
using EdenServer;
using Jalsato.Service.Eden;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MapTests : GameTest
    {
        private const long PLANT_ID = 3;

        /// <summary>Beside the starting player's objects, a plant just planted at 7, 5 (growing: a tap only picks it).</summary>
        public MapTests()
        {
            mServer.Player.State["user_island"][0]["object_list"]["plant"].Value<JArray>().Add(new JObject {
                { "id", PLANT_ID }, { "island_master_id", 1 }, { "x", 7 }, { "y", 5 }, { "plant_master_id", 2 }, { "bonus_exp", 0 }, { "bonus_lp", 0 },
                { "ptime", DateTime.Now.ToString(GameServer.TIME_FORMAT) }, { "reduction", 0 }, { "step", 0 },
            });
        }

        /// <summary>Where the main camera shows the centre of the tile.</summary>
        private static Vector3 onScreen(int pX, int pY)
        {
            return Camera.main.WorldToScreenPoint(new GridPosition(pX, pY).ToCenterPosition());
        }

        private static void touch(TouchPhase pPhase, Vector3 pPosition)
        {
            PlayerLoop.QueueInput(new[] { PlayerLoop.MakeTouch(pPhase, pPosition, Vector2.zero) }, pPosition, false);
            PlayerLoop.Frame();
        }

        private static void release()
        {
            PlayerLoop.Run(3);
        }

        [Fact]
        public void TapPicksThePlantAndDragMovesItWhileMovable()
        {
            start();
            Vector3 tOnPlant = onScreen(7, 5);
            Vector3 tTwoRight = onScreen(9, 5);

            touch(TouchPhase.Began, tOnPlant);
            touch(TouchPhase.Ended, tOnPlant);
            release();
            PresentationActiveMapElementModel tActive = PresentationActiveMapElementModel.Get(false);
            Assert.NotNull(tActive);
            Assert.Equal((int)MasterObjectTypeModel.ObjectType.PLANT, tActive.Type);
            Assert.Equal(PLANT_ID, tActive.InstanceId);

            // not movable: the drag moves the camera, not the plant
            touch(TouchPhase.Began, tOnPlant);
            touch(TouchPhase.Moved, tTwoRight);
            touch(TouchPhase.Moved, tTwoRight);
            release();
            Assert.Equal(7, PresentationActiveMapElementModel.Get(false).GridX);

            Interaction.Instance.SetMovable(true);
            tOnPlant = onScreen(7, 5);
            tTwoRight = onScreen(9, 5);
            touch(TouchPhase.Began, tOnPlant);
            touch(TouchPhase.Moved, tTwoRight);
            touch(TouchPhase.Moved, tTwoRight);
            release();
            tActive = PresentationActiveMapElementModel.Get(false);
            Assert.Equal(9, tActive.GridX);
            Assert.Equal(5, tActive.GridY);
            Assert.False(tActive.IsDragging);
        }

        [Fact]
        public void NoTapReachesTheMapWhileItIsDisabled()
        {
            start();
            Interaction.Instance.SetMapEnable(false);
            Vector3 tOnPlant = onScreen(7, 5);

            touch(TouchPhase.Began, tOnPlant);
            touch(TouchPhase.Ended, tOnPlant);
            release();
            Assert.Null(PresentationActiveMapElementModel.Get(false));
        }
    }
}

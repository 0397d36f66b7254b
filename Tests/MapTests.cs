// Tests of the map input: a tap picks the map element under it, a drag moves the active one while movable.
using System;
using System.IO;
using System.Text;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("PlayerLoop")]
    public class MapTests : IDisposable
    {
        private const long PLANT_ID = 7;

        // the garden's rows go as AnimalMain's restart drops them: a test starting the game next finds an empty database
        public void Dispose()
        {
            AnimalDatabaseConnector.DestroyAll();
        }

        // database and masters as main.cs and MasterDataModule leave them, one planted plant on island 1
        private static void setUpGarden()
        {
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "map-tests-" + Guid.NewGuid().ToString("N"));
            AnimalDatabaseConnector.DestroyAll();
            var tConnector = AnimalDatabaseConnector.GetInstance("Dictionary");
            ModelInitializer.Initialize(tConnector);
            MastermodelInitializer.Initialize(tConnector);
            CommonPresentationmodelInitializer.Initialize(tConnector);
            PresentationmodelInitializer.Initialize(tConnector);

            string tMasters = Path.Combine(PlayerLoop.AssetsRoot, "stubs/GameServer/Data/master");
            FileUtility.CreateDirectory(EdenConstants.MASTER_DATA_PATH);
            foreach (string tName in new[] { "Island", "Plant", "ObjectType" })
            {
                TripleDESUtility.WriteEncryptedBytes(EdenConstants.MASTER_DATA_PATH + tName + ".txt",
                    Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(tMasters, tName + ".json"))));
            }
            IslandMasterLoader.Instance.Load();
            PlantMasterLoader.Instance.Load();
            ObjectTypeMasterLoader.Instance.Load();

            new Game();
            EdenUserModel tUser = EdenUserModel.Get(true);
            tUser.ActiveIslandId = 1;
            tUser.Save(false);
            UserPlantModel tPlant = UserPlantModel.Get(PLANT_ID, true);
            tPlant.Id = PLANT_ID;
            tPlant.PlantMasterId = 1;
            tPlant.X = 3;
            tPlant.Y = 4;
            tPlant.Save(false);
        }

        // the main camera carries the map camera and the map input; the plant is named and collides as MapPlant/LwfBase make it
        private static GameObject setUpScene()
        {
            var tCamera = new GameObject("Main Camera");
            tCamera.AddComponent<Camera>().orthographicSize = MapCamera.ORTHOGRAPHIC_SIZE_DEFAULT;
            tCamera.transform.position = new Vector3(0f, -0.5f, -30f);
            tCamera.AddComponent<MapCamera>();
            tCamera.AddComponent<Interaction>();

            var tPlant = new GameObject("Plant_1_" + PLANT_ID);
            tPlant.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.1f);
            tPlant.transform.position = new GridPosition(3, 4).ToCenterPosition();
            PlayerLoop.Run(2);
            return tPlant;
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
            setUpGarden();
            GameObject tPlant = setUpScene();
            Interaction.Instance.SetMapEnable(true);
            Vector3 tOnPlant = Camera.main.WorldToScreenPoint(tPlant.transform.position);
            Vector3 tTwoRight = Camera.main.WorldToScreenPoint(new GridPosition(5, 4).ToCenterPosition());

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
            Assert.Equal(3, PresentationActiveMapElementModel.Get(false).GridX);

            Interaction.Instance.SetMovable(true);
            tOnPlant = Camera.main.WorldToScreenPoint(tPlant.transform.position);
            tTwoRight = Camera.main.WorldToScreenPoint(new GridPosition(5, 4).ToCenterPosition());
            touch(TouchPhase.Began, tOnPlant);
            touch(TouchPhase.Moved, tTwoRight);
            touch(TouchPhase.Moved, tTwoRight);
            release();
            tActive = PresentationActiveMapElementModel.Get(false);
            Assert.Equal(5, tActive.GridX);
            Assert.Equal(4, tActive.GridY);
            Assert.False(tActive.IsDragging);
        }

        [Fact]
        public void NoTapReachesTheMapWhileItIsDisabled()
        {
            setUpGarden();
            GameObject tPlant = setUpScene();
            Interaction.Instance.SetMapEnable(false);
            Vector3 tOnPlant = Camera.main.WorldToScreenPoint(tPlant.transform.position);

            touch(TouchPhase.Began, tOnPlant);
            touch(TouchPhase.Ended, tOnPlant);
            release();
            Assert.Null(PresentationActiveMapElementModel.Get(false));
        }
    }
}

// Tests of the animal jobs, a tap on the map or a press on a view against the server stand-in: an animal called to a blossomed plant.
using System;
using System.IO;
using EdenServer;
using Jalsato.Service.Eden;
using Jalsato.Ville;
using Jalsato.Ville.LitJson;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AnimalTests : IDisposable
    {
        private const long PLANT_ID = 1;
        private readonly GameServer mServer = new GameServer();

        public AnimalTests()
        {
            mServer.Start(0);
        }

        public void Dispose()
        {
            mServer.Stop();
            ViewEngine.DestroyInstance();
            CommunicationEngine.DestroyInstance();
            AnimalMain.Instance = null;
            LWFObject.SetLoader(null, null, null); // the start-up's loaders read Resources, which holds no art
            PlayerLoop.Reset();
            ArchiveCache.SharedInstance().Clobber(); // the views destroyed by the reset let go of their archives through it
        }

        // the garden as boot leaves it: masters, island 1 holding the player's animals and the blossomed plant; a session
        private void setUpGarden(int pAnimalMax)
        {
            PlayerLoop.Reset();
            PlayerLoop.DataPath = Path.Combine(Path.GetTempPath(), "animal-tests-" + Guid.NewGuid().ToString("N"));
            // the scene's AnimalMain holds the server setting; it starts, then the test plays the garden in its place
            var tMain = new GameObject("AnimalMain").AddComponent<AnimalMain>();
            tMain.ServerURL = mServer.BaseUrl;
            PlayerLoop.Frame();
            tMain.enabled = false;
            AnimalDatabaseConnector.DestroyAll();
            var tConnector = AnimalDatabaseConnector.GetInstance("Dictionary");
            ModelInitializer.Initialize(tConnector);
            MastermodelInitializer.Initialize(tConnector);
            CommonPresentationmodelInitializer.Initialize(tConnector);
            PresentationmodelInitializer.Initialize(tConnector);
            ViewEngine.GetInstance().SetPresentationDB(tConnector.GetDatabase());
            ViewEngine.GetInstance().Initialize();
            string tMasters = Path.Combine(PlayerLoop.AssetsRoot, "stubs/GameServer/Data/master");
            foreach (string tName in new[] { "Island", "Plant", "ObjectType", "PlantGimmick", "Animal" })
            {
                new MasterDataModule().Save(tName, File.ReadAllBytes(Path.Combine(tMasters, tName + ".json")));
            }
            IslandMasterLoader.Instance.Load();
            PlantMasterLoader.Instance.Load();
            ObjectTypeMasterLoader.Instance.Load();
            PlantGimmickMasterLoader.Instance.Load();
            AnimalMasterLoader.Instance.Load();

            var tIsland = (JObject)mServer.Player.State["user_island"][0];
            tIsland["animal_max"] = pAnimalMax;
            tIsland["object_list"]["plant"][0]["step"] = 1;
            new Game();
            EdenUserModel tUser = EdenUserModel.Get(true);
            tUser.ActiveIslandId = 1;
            tUser.Save(false);
            new IslandModule().LoadAll(JsonMapper.ToObject(mServer.Player.State["user_island"].ToString()));

            bool tLoggedIn = false;
            new CommunicationModule().ApplicationLogin(r => tLoggedIn = r.IsStatusOK);
            runUntil(() => tLoggedIn);
        }

        private static void runUntil(Func<bool> pDone)
        {
            // the first request of the process takes a while to set up the web stack
            for (DateTime tEnd = DateTime.Now.AddSeconds(20); DateTime.Now < tEnd && !pDone();)
            {
                PlayerLoop.Frame();
                CommunicationEngine.GetInstance().Process(); // as Main's states do each frame
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(pDone());
        }

        // the player taps the plant on the map; MapTap takes the tap as Garden does
        private static MapTap tapPlant()
        {
            var tCamera = new GameObject("Main Camera");
            tCamera.AddComponent<Camera>().orthographicSize = MapCamera.ORTHOGRAPHIC_SIZE_DEFAULT;
            tCamera.transform.position = new Vector3(0f, -0.5f, -30f);
            tCamera.AddComponent<MapCamera>();
            tCamera.AddComponent<Interaction>();
            UserPlantModel tModel = UserPlantModel.Get(PLANT_ID, true);
            var tPlant = new GameObject("Plant_1_" + PLANT_ID);
            tPlant.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.1f);
            tPlant.transform.position = new GridPosition(tModel.X, tModel.Y).ToCenterPosition();
            PlayerLoop.Run(2);
            Interaction.Instance.SetMapEnable(true);
            Vector3 tOnPlant = Camera.main.WorldToScreenPoint(tPlant.transform.position);
            foreach (TouchPhase tPhase in new[] { TouchPhase.Began, TouchPhase.Ended })
            {
                PlayerLoop.QueueInput(new[] { PlayerLoop.MakeTouch(tPhase, tOnPlant, Vector2.zero) }, tOnPlant, false);
                PlayerLoop.Frame();
            }
            PlayerLoop.Run(3);
            var tMapTap = new MapTap();
            return tMapTap;
        }

        [Fact]
        public void TapOnABlossomedPlantCallsItsAnimalAndStartsTheHunt()
        {
            setUpGarden(5);
            MapTap tMapTap = tapPlant();
            runUntil(() => { tMapTap.Update(); return tMapTap.IsDoneForAnimalEncounter; });

            ServerRequest tCome = Assert.Single(mServer.RequestsOf("api_animal_come"));
            Assert.Equal(PLANT_ID.ToString(), tCome["instance_id"]);
            AnimalHuntModel tHunt = AnimalHuntModel.Get(false);
            Assert.Equal(1, tHunt.AnimalMasterId);
            Assert.Equal(PLANT_ID, tHunt.PlantInstanceId);
            Assert.Equal(3, tHunt.RequiredRemains);
            Assert.Equal(mServer.Player.State["animal_hunt"].Value<string>("hunt_id"), tHunt.HuntId);
        }
    
        [Fact]
        public void AtAnimalMaxTheTapOffersCapacityInsteadOfCallingTheAnimal()
        {
            setUpGarden(1);
            MapTap tMapTap = tapPlant();
            runUntil(() => { tMapTap.Update(); return ViewEngine.GetInstance().HasView("Popup.Window"); });

            Assert.Empty(mServer.RequestsOf("api_animal_come"));
            Assert.Null(AnimalHuntModel.Get(false));
        }

        [Fact]
        public void ServerRefusingAtAnimalMaxOffersCapacityToo()
        {
            setUpGarden(5);
            mServer.SetError("api_animal_come", GameServer.CODE_OVER_ANIMAL_MAX);
            MapTap tMapTap = tapPlant();
            runUntil(() => { tMapTap.Update(); return ViewEngine.GetInstance().HasView("Popup.Window"); });

            Assert.Single(mServer.RequestsOf("api_animal_come"));
            Assert.Null(AnimalHuntModel.Get(false));
            Assert.False(tMapTap.IsDoneForAnimalEncounter);
        }
    }
}

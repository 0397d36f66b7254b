/*
 * Fills the confirmation card shown before a minigame starts with the five deck animals and the
 * chosen friend animal. CreateList clears every slot field, then writes stats, stamps, thumbnails
 * and recommended flags for each nonzero deck slot and for the friend record if one is found.
 * SetRecommendTeam ranks the player's own animals with the same weighted score as the selection
 * list. When at least five exist it writes the top five into the deck, and in every case it calls
 * CreateList so the card reflects the deck. The static movie field must be set before GoToLabel or
 * LaunchHeartAnimation run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalsato.Service.Eden
{

public class PresentationWindowMenuMinigameConfirmModule: Jalsato.Ville.Module
{
    /// <summary>
    /// Shared by all instances and dereferenced by GoToLabel and LaunchHeartAnimation.
    /// </summary>
    public static LwfWindowMenuMinigameConfirm lwf = null;

    //--------------------------------------------------------------------------------
    // メインメニュー
    public void Init()
    {
        // Resets the four button and heart labels to empty and saves with a false argument, unlike
        // the plain Save used in CreateList.
        PresentationWindowMenuMinigameConfirmModel card = PresentationWindowMenuMinigameConfirmModel.Get();
        card.RecommendedButton = string.Empty;
        card.ReselectButton = string.Empty;
        card.StartButton = string.Empty;
        card.HeartSpend = string.Empty;
        card.Save(false);
    }

    public void CreateList(long selectedMinigameFriendId)
    {
        PresentationWindowMenuMinigameConfirmModel card = PresentationWindowMenuMinigameConfirmModel.Get();

        // 初期化
        card.Animal1 = card.Animal2 = card.Animal3 = card.Animal4 = card.Animal5 = card.AnimalFriend = false;
        // Every slot field is cleared first, so a slot that is empty in the deck, or a friend that
        // is not found, shows nothing left over from an earlier call.
        card.Rarity1 = card.Rarity2 = card.Rarity3 = card.Rarity4 = card.Rarity5 = card.RarityFriend = 0;
        card.Power1 = card.Power2 = card.Power3 = card.Power4 = card.Power5 = card.PowerFriend = String.Empty;
        card.Speed1 = card.Speed2 = card.Speed3 = card.Speed4 = card.Speed5 = card.SpeedFriend = String.Empty;
        card.Stamp1 = card.Stamp2 = card.Stamp3 = card.Stamp4 = card.Stamp5 = card.StampFriend = String.Empty;
        card.ThumbnailAnimal1 = card.ThumbnailAnimal2 = card.ThumbnailAnimal3 = card.ThumbnailAnimal4 = card.ThumbnailAnimal5 = card.ThumbnailAnimalFriend = null;
        card.RecommendedIcon1 = card.RecommendedIcon2 = card.RecommendedIcon3 = card.RecommendedIcon4 = card.RecommendedIcon5 = card.RecommendedIconFriend = false;

        int minigameMasterId = MinigameModel.Get().MinigameMasterId;
        // Same recommended-plant lookup as the selection list; First throws when the current
        // minigame has no type 1 plant row.
        int recommendedPlantId = MasterMinigamePlantModel.Find()
            .Where(n => n.MinigameMasterId == minigameMasterId && n.Type == 1)
            .Select(n => n.PlantMasterId).First();
        UserDeckModel deck = UserDeckModel.Get();
        AnimalModule am = new AnimalModule();

        // slot1 = my animal
        if (deck.Slot1 != 0)
        {
            // The animal and its master row are dereferenced directly, so this expects every
            // nonzero slot id to resolve to an existing animal with master data.
            UserAnimalModel animal = UserAnimalModel.Get(deck.Slot1);
            MasterAnimalModel model = MasterAnimalModel.Get(animal.AnimalMasterId);
            // True when any of the three favourite plants is the recommended plant.
            bool isRecommended = recommendedPlantId == model.FavoritePlant1
                    || recommendedPlantId == model.FavoritePlant2
                    || recommendedPlantId == model.FavoritePlant3;
            card.Animal1 = true;
            card.Rarity1 = model.Rarity;
            int power = animal.CalculatePower();
            int speed = animal.CalculateSpeed();
            card.ThumbnailAnimal1 = new UIAnimalData(animal.AnimalMasterId, animal.Step, false, true, animal.CharmMasterId);
            card.Power1 = power.ToString();
            // Speed goes out as a label such as "SPEED12", power as a plain number.
            card.Speed1 = "SPEED" + speed.ToString();
            card.Stamp1 = string.Format("RARITY{0}", model.Rarity);
            card.RecommendedIcon1 = isRecommended;
        }

        // slot2 = my animal
        if (deck.Slot2 != 0)
        {
            UserAnimalModel animal = UserAnimalModel.Get(deck.Slot2);
            MasterAnimalModel model = MasterAnimalModel.Get(animal.AnimalMasterId);
            bool isRecommended = recommendedPlantId == model.FavoritePlant1
                    || recommendedPlantId == model.FavoritePlant2
                    || recommendedPlantId == model.FavoritePlant3;
            card.Animal2 = true;
            card.Rarity2 = model.Rarity;
            int power = animal.CalculatePower();
            int speed = animal.CalculateSpeed();
            card.ThumbnailAnimal2 = new UIAnimalData(animal.AnimalMasterId, animal.Step, false, true, animal.CharmMasterId);
            card.Power2 = power.ToString();
            card.Speed2 = "SPEED" + speed.ToString();
            card.Stamp2 = string.Format("RARITY{0}", model.Rarity);
            card.RecommendedIcon2 = isRecommended;
        }

        // slot3 = my animal
        if (deck.Slot3 != 0)
        {
            UserAnimalModel animal = UserAnimalModel.Get(deck.Slot3);
            MasterAnimalModel model = MasterAnimalModel.Get(animal.AnimalMasterId);
            bool isRecommended = recommendedPlantId == model.FavoritePlant1
                    || recommendedPlantId == model.FavoritePlant2
                    || recommendedPlantId == model.FavoritePlant3;
            card.Animal3 = true;
            card.Rarity3 = model.Rarity;
            int power = animal.CalculatePower();
            int speed = animal.CalculateSpeed();
            card.ThumbnailAnimal3 = new UIAnimalData(animal.AnimalMasterId, animal.Step, false, true, animal.CharmMasterId);
            card.Power3 = power.ToString();
            card.Speed3 = "SPEED" + speed.ToString();
            card.Stamp3 = string.Format("RARITY{0}", model.Rarity);
            card.RecommendedIcon3 = isRecommended;
        }

        // slot4 = my animal
        if (deck.Slot4 != 0)
        {
            UserAnimalModel animal = UserAnimalModel.Get(deck.Slot4);
            MasterAnimalModel model = MasterAnimalModel.Get(animal.AnimalMasterId);
            bool isRecommended = recommendedPlantId == model.FavoritePlant1
                    || recommendedPlantId == model.FavoritePlant2
                    || recommendedPlantId == model.FavoritePlant3;
            card.Animal4 = true;
            card.Rarity4 = model.Rarity;
            int power = animal.CalculatePower();
            int speed = animal.CalculateSpeed();
            card.ThumbnailAnimal4 = new UIAnimalData(animal.AnimalMasterId, animal.Step, false, true, animal.CharmMasterId);
            card.Power4 = power.ToString();
            card.Speed4 = "SPEED" + speed.ToString();
            card.Stamp4 = string.Format("RARITY{0}", model.Rarity);
            card.RecommendedIcon4 = isRecommended;
        }

        // slot5 = my animal
        if (deck.Slot5 != 0)
        {
            UserAnimalModel animal = UserAnimalModel.Get(deck.Slot5);
            MasterAnimalModel model = MasterAnimalModel.Get(animal.AnimalMasterId);
            bool isRecommended = recommendedPlantId == model.FavoritePlant1
                    || recommendedPlantId == model.FavoritePlant2
                    || recommendedPlantId == model.FavoritePlant3;
            card.Animal5 = true;
            card.Rarity5 = model.Rarity;
            int power = animal.CalculatePower();
            int speed = animal.CalculateSpeed();
            card.ThumbnailAnimal5 = new UIAnimalData(animal.AnimalMasterId, animal.Step, false, true, animal.CharmMasterId);
            card.Power5 = power.ToString();
            card.Speed5 = "SPEED" + speed.ToString();
            card.Stamp5 = string.Format("RARITY{0}", model.Rarity);
            card.RecommendedIcon5 = isRecommended;
        }

        // Friend = friend animal
        MinigameFriendModel friend = MinigameFriendModel.Get(selectedMinigameFriendId, false);
        // The friend is looked up by the id passed in; when the lookup gives null, all friend
        // fields stay cleared.
        if (friend != null)
        {
            MasterAnimalModel model = MasterAnimalModel.Get(friend.AnimalMasterId);
            bool isRecommended = recommendedPlantId == model.FavoritePlant1
                    || recommendedPlantId == model.FavoritePlant2
                    || recommendedPlantId == model.FavoritePlant3;
            // A charm id above 0 switches to the charm-aware calculations; otherwise power and
            // speed come from the step alone.
            if (friend.AnimalCharmMasterId > 0)
            {
                card.PowerFriend = model.CalculatePowerWithCharm(friend.Step, friend.AnimalCharmMasterId).ToString();
                card.SpeedFriend = "SPEED" + model.CalculateSpeedWithCharm(friend.Step, friend.AnimalCharmMasterId).ToString();
            }
            else
            {
                card.PowerFriend = model.CalculatePower(friend.Step).ToString();
                card.SpeedFriend = "SPEED" + model.CalculateSpeed(friend.Step).ToString();
            }
            card.AnimalFriend = true;
            // Rarity here comes from the friend record, not from the master animal used for the
            // recommended check.
            card.RarityFriend = friend.Rarity;
            card.StampFriend = string.Format("RARITY{0}", friend.Rarity);
            card.ThumbnailAnimalFriend = new UIAnimalData(friend.AnimalMasterId, friend.Step, false, true, friend.AnimalCharmMasterId);
            card.RecommendedIconFriend = isRecommended;
        }
        card.Save();
    }

    public void SetRecommendTeam(long selectedMinigameFriendId)
    {
        // framesize is the smaller of the animal count and the team size; with 3 animals it is 3,
        // with 12 it is the team size.
        int animalCount = UserAnimalModel.Count;
        int framesize = Minigame.MINIGAME_USER_ANIMAL_TOTAL;
        if (animalCount < Minigame.MINIGAME_USER_ANIMAL_TOTAL)
        {
            framesize = animalCount;
        }

        // 上から5匹を選択します
        List<UserAnimalModel> animals = UserAnimalModel.Find()
            .Where(m => m.Id != EdenConstants.FRIEND_MODEL_INSTANCEID)
            .ToList();
        int speedAdjustFactor = MinigameBalanceModel.Get().ExchangeSpeedForPower;
        // Same ordering as the selection list: descending by speed times the factor plus power,
        // ties by higher Id, so the suggested team matches the top of that list.
        animals.Sort((a, b) =>
        {
            int aPower = a.CalculatePower();
            int aSpeed = a.CalculateSpeed();
            int bPower = b.CalculatePower();
            int bSpeed = b.CalculateSpeed();

            int power_result = (bSpeed * speedAdjustFactor + bPower).CompareTo(aSpeed * speedAdjustFactor + aPower);
            if (power_result != 0)
            {
                return power_result;
            }
            return (b.Id).CompareTo(a.Id);
        });
        // 上から5匹を取り出す
        List<long> ids = animals.Select(i => i.Id).Take(framesize).ToList();

        // The deck is written only when a full team is available; with fewer animals it keeps its
        // current slots and the card is simply redrawn.
        if (ids.Count >= Minigame.MINIGAME_USER_ANIMAL_TOTAL)
        {
            UserDeckModel deck = UserDeckModel.Get();
            // Slot 1 gets the highest-ranked animal and slot 5 the fifth.
            deck.Slot1 = ids[0];
            deck.Slot2 = ids[1];
            deck.Slot3 = ids[2];
            deck.Slot4 = ids[3];
            deck.Slot5 = ids[4];
            deck.Save(false);
        }
        // 表示を更新
        CreateList(selectedMinigameFriendId);

    }

    public void GoToLabel(string name)
    {
        // Jumps the window's root movie to the named label.
        lwf.lwf.rootMovie.GotoLabel(name);
    }
    //--------------------------------------------------------------------------------
    public void LaunchHeartAnimation()
    {
        // ViewEngineがLWFObjectのGetLwf()をkeepしてないのでViewEngine.GetLwf()が使えない
        Jalsato.Ville.LwfMovieUtility.SetMovieDelegate(lwf, lwf.lwf.rootMovie, "WindowMenuMinigameConfirm_HeartSpend_Frame", (movie) =>
        {
            // Once the heart-spend frame movie is found, it is sent to its "PLAY" label to start
            // the animation.
            movie.GotoLabel("PLAY");
        });
    }

}
}

/*
 * Builds the minigame animal-selection list and the team summary card from the player's animals
 * and deck. ShowSelectableAnimals ranks the owned animals, except the one with the friend-model
 * instance id, by a weighted score. It rewrites the list records in that order and marks those
 * already in deck slots. Select then toggles one record and adds or removes its animal from the
 * deck. Both finish with UpdateCommon, which rereads the five deck slots into the summary card and
 * sums their power. Select finds records by index, so ShowSelectableAnimals must have built them
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalsato.Service.Eden
{

public class PresentationWindowMenuMinigameAnimalModule: Jalsato.Ville.Module
{
    /// <summary>
    /// Shared by every instance; GoToLabel dereferences it, so it has to be assigned before that
    /// call.
    /// </summary>
    public static LwfWindowMenuMinigameAnimal lwf = null;

    public void Init(object obj)
    {
    }

    public void ShowSelectableAnimals()
    {
        // Leaves out the animal whose id equals the friend-model instance constant, so it is not
        // offered as one of the player's own choices.
        List<UserAnimalModel> all = UserAnimalModel.Find()
            .Where(n => n.Id != EdenConstants.FRIEND_MODEL_INSTANCEID)
            .ToList();

        // モデルデータをパワーの降順にソートしておく
        int speedAdjustFactor = MinigameBalanceModel.Get().ExchangeSpeedForPower;

        // Orders descending by speed times the balance factor plus power, with ties broken by
        // higher Id first; with factor 2, power 100 and speed 10 scores 120 and ranks below power
        // 90 and speed 20, which scores 130.
        all.Sort((a, b) =>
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

        // 表示している動物数分のレコードを作りなおす
        PresentationWindowMenuMinigameAnimalListModel.Truncate(false);

        int minigameMasterId = MinigameModel.Get().MinigameMasterId;
        // Takes the plant of type 1 for the current minigame; First throws if the master data has
        // no such row, so the list cannot be built without it.
        int recommendedPlantId = MasterMinigamePlantModel.Find()
            .Where(i => i.MinigameMasterId == minigameMasterId && i.Type == 1)
            .Select(i => i.PlantMasterId).First();
        // The deck's slot ids decide which records start selected; a null list leaves every record
        // unselected.
        List<long> slots = UserDeckModel.Get().GetSlotIds();
        // Advances only when a record is saved, so animals skipped for missing master data leave
        // no gap and record ids run 0, 1, 2 in ranked order.
        int recordCnt = 0;
        foreach (UserAnimalModel animal in all)
        {
            int masterId = animal.AnimalMasterId;
            MasterAnimalModel animalModel = MasterAnimalModel.Get(masterId);
            if (animalModel == null)
            {
                continue;
            }
            PresentationWindowMenuMinigameAnimalListModel record = PresentationWindowMenuMinigameAnimalListModel.Get(recordCnt);
            record.Id = recordCnt;
            record.UserAnimalId = animal.Id;
            record.ListRarity = animalModel.Rarity;
            // Rarity 3 yields "RARITY3"; ListAnimalStamp and Stamp get the same text by two
            // formatting routes.
            record.ListAnimalStamp = "RARITY" + animalModel.Rarity.ToString();
            int power = animal.CalculatePower();
            int speed = animal.CalculateSpeed();
            record.Power = power.ToString();
            // Speed is sent as a label such as "SPEED12", while Power is a bare number.
            record.Speed = "SPEED" + speed;
            record.Stamp = string.Format("RARITY{0}", animalModel.Rarity);
            record.Thumbnail = new UIAnimalData(masterId, animal.Step, false, true, animal.CharmMasterId);

            // An animal is recommended when any of its three favourite plants equals the
            // minigame's recommended plant.
            if (recommendedPlantId == animalModel.FavoritePlant1
                || recommendedPlantId == animalModel.FavoritePlant2
                || recommendedPlantId == animalModel.FavoritePlant3)
            {
                record.RecommendedIcon = true;
            }
            else
            {
                record.RecommendedIcon = false;
            }

            if (slots != null && slots.Contains(animal.Id))
            {
                record.FrameSelected = true;
            }
            else
            {
                record.FrameSelected = false;
            }
            record.Save();
            recordCnt++;
        }

        UpdateCommon();
    }

    public void Select(int index)
    {
        // Counts the selected records before the toggle, so the limit check sees the old state.
        List<PresentationWindowMenuMinigameAnimalListModel> selectedList = PresentationWindowMenuMinigameAnimalListModel.Find().Where(pm => pm.FrameSelected).ToList();

        PresentationWindowMenuMinigameAnimalListModel record = PresentationWindowMenuMinigameAnimalListModel.Get(index);

        // 選択されていなくて、しかも５匹選択されているとき
        if (!record.FrameSelected && selectedList.Count == Minigame.MINIGAME_USER_ANIMAL_TOTAL)
        {
            // Only adding is blocked at the limit; deselecting is always allowed, and this path
            // changes neither the record nor the deck.
            ShowPopup();
            return;
        }

        UserDeckModel deck = UserDeckModel.Get();
        // The record flag and the deck slot change together so the frame highlight and the slot
        // ids stay in step; UpdateCommon then reads the deck, not the records.
        record.FrameSelected = !record.FrameSelected;
        // DB状態更新
        if (record.FrameSelected)
        {
            deck.AddSlotId(record.UserAnimalId);
        }
        else
        {
            deck.RemoveSlotId(record.UserAnimalId);
        }
        record.Save();
        UpdateCommon();
    }

    /// <summary>
    /// Rebuilds the summary card from deck slots 1 to 5 in order: a filled slot gets thumbnail,
    /// rarity, id and stamp and adds its power to the total, while an empty slot (id 0) clears its
    /// thumbnail and shows "RARITY1".
    /// </summary>
    private void UpdateCommon()
    {
        PresentationWindowMenuMinigameAnimalModel card = PresentationWindowMenuMinigameAnimalModel.Get();
        UserDeckModel deck = UserDeckModel.Get();
        int totalPower = 0;

        if (deck.Slot1 != 0)
        {
            UserAnimalModel ua = UserAnimalModel.Get(deck.Slot1, false);
            // If a slot id gives no animal or an animal with id 0, the method returns at once, so
            // later slots, the total and the card save are all skipped for this call.
            if (ua == null) return;
            if (ua.Id == 0) return;
            MasterAnimalModel ma = MasterAnimalModel.Get(ua.AnimalMasterId);

            card.MemberThumbnail1 = new UIAnimalData(ua.AnimalMasterId, ua.Step, false, true, ua.CharmMasterId);
            card.SelectedAnimalRarity1 = new Jalsato.Ville.DigitNum(ma.Rarity, 1, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);
            card.UserAnimalId1 = ua.Id;
            card.RarityStar1 = true;
            card.StampMember1 = string.Format("RARITY{0}", ma.Rarity);
            totalPower += ua.CalculatePower();
        }
        else
        {
            card.MemberThumbnail1 = null;
            card.RarityStar1 = false;
            card.StampMember1 = "RARITY1";
        }
        if (deck.Slot2 != 0)
        {
            UserAnimalModel ua = UserAnimalModel.Get(deck.Slot2, false);
            if (ua == null) return;
            if (ua.Id == 0) return;
            MasterAnimalModel ma = MasterAnimalModel.Get(ua.AnimalMasterId);

            card.MemberThumbnail2 = new UIAnimalData(ua.AnimalMasterId, ua.Step, false, true, ua.CharmMasterId);
            card.SelectedAnimalRarity2 = new Jalsato.Ville.DigitNum(ma.Rarity, 1, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);
            card.UserAnimalId2 = ua.Id;
            card.RarityStar2 = true;
            card.StampMember2 = string.Format("RARITY{0}", ma.Rarity);
            totalPower += ua.CalculatePower();
        }
        else
        {
            card.MemberThumbnail2 = null;
            card.RarityStar2 = false;
            card.StampMember2 = "RARITY1";
        }
        if (deck.Slot3 != 0)
        {
            UserAnimalModel ua = UserAnimalModel.Get(deck.Slot3, false);
            if (ua == null) return;
            if (ua.Id == 0) return;
            MasterAnimalModel ma = MasterAnimalModel.Get(ua.AnimalMasterId);

            card.MemberThumbnail3 = new UIAnimalData(ua.AnimalMasterId, ua.Step, false, true, ua.CharmMasterId);
            card.SelectedAnimalRarity3 = new Jalsato.Ville.DigitNum(ma.Rarity, 1, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);
            card.UserAnimalId3 = ua.Id;
            card.RarityStar3 = true;
            card.StampMember3 = string.Format("RARITY{0}", ma.Rarity);
            totalPower += ua.CalculatePower();
        }
        else
        {
            card.MemberThumbnail3 = null;
            card.RarityStar3 = false;
            card.StampMember3 = "RARITY1";
        }
        if (deck.Slot4 != 0)
        {
            UserAnimalModel ua = UserAnimalModel.Get(deck.Slot4, false);
            if (ua == null) return;
            if (ua.Id == 0) return;
            MasterAnimalModel ma = MasterAnimalModel.Get(ua.AnimalMasterId);

            card.MemberThumbnail4 = new UIAnimalData(ua.AnimalMasterId, ua.Step, false, true, ua.CharmMasterId);
            card.SelectedAnimalRarity4 = new Jalsato.Ville.DigitNum(ma.Rarity, 1, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);
            card.UserAnimalId4 = ua.Id;
            card.RarityStar4 = true;
            card.StampMember4 = string.Format("RARITY{0}", ma.Rarity);
            totalPower += ua.CalculatePower();
        }
        else
        {
            card.MemberThumbnail4 = null;
            card.RarityStar4 = false;
            card.StampMember4 = "RARITY1";
        }
        if (deck.Slot5 != 0)
        {
            UserAnimalModel ua = UserAnimalModel.Get(deck.Slot5, false);
            if (ua == null) return;
            if (ua.Id == 0) return;
            MasterAnimalModel ma = MasterAnimalModel.Get(ua.AnimalMasterId);

            card.MemberThumbnail5 = new UIAnimalData(ua.AnimalMasterId, ua.Step, false, true, ua.CharmMasterId);
            card.SelectedAnimalRarity5 = new Jalsato.Ville.DigitNum(ma.Rarity, 1, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);
            card.UserAnimalId5 = ua.Id;
            card.RarityStar5 = true;
            card.StampMember5 = string.Format("RARITY{0}", ma.Rarity);
            totalPower += ua.CalculatePower();
        }
        else
        {
            card.MemberThumbnail5 = null;
            card.RarityStar5 = false;
            card.StampMember5 = "RARITY1";
        }
        // The total covers only the filled slots; three animals of power 100, 200 and 300 give
        // 600.
        card.TotalPower = new Jalsato.Ville.DigitNum(totalPower, 6, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);
        card.Save();
    }

    private int GetSelectedCount()
    {
        return PresentationWindowMenuMinigameAnimalListModel.Find().Where(pm => pm.FrameSelected).Count();
    }

    private void ShowPopup()
    {
        // Shows an OK-only popup with the selection-full message; every other argument is left at
        // an empty or default value.
        ViewEngine.GetInstance().ShowPopup(
            LwfPopupWindow.WindowType.M, LwfPopupWindow.BackgroundType.NORMAL,
            LwfPopupWindow.Label.SHOW_OK,
            MasterTextModel.GetMessage("WindowMenuMinigame_AnimalSelectionFull"),
            string.Empty, string.Empty, string.Empty,
            0, 0, 0, 0, 0, 0, -1, -1,
            null, null, null, null, null, null, null,
            false, false, null, null, null);
    }

    public void GoToLabel(string name)
    {
        // Jumps the window's root movie to the named label.
        lwf.lwf.rootMovie.GotoLabel(name);
    }
}
}

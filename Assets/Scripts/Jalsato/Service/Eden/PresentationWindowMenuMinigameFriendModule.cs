/*
 * Builds one page of the helper friend list shown before a minigame. Init takes a zero-based page
 * index and derives the page counter and the previous and next button states from the total friend
 * count. It then recreates one list record per loaded friend, with name, stats, incentive, rarity
 * and recommended flag, and returns how many records it made. GetMinigameFriendId maps a list row
 * back to that friend's user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Jalsato.Service.Eden
{

public class PresentationWindowMenuMinigameFriendModule: Jalsato.Ville.Module
{
    /// <summary>
    /// Dereferenced by GoToLabel, so it must be assigned before that call.
    /// </summary>
    public static LwfWindowMenuMinigameFriend lwf = null;

    public int Init(object obj)
    {
        PresentationWindowMenuMinigameFriendModel card = PresentationWindowMenuMinigameFriendModel.Get();

        // obj is unboxed as a zero-based index, so index 0 shows page 1.
        int currentPage = (int)obj + 1;
        card.CurrentPage = new Jalsato.Ville.DigitNum(currentPage, 10, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.RIGHT);

        int maxPage = 1;
        if (Minigame.mTotalFriends != 0)
        {
            // Twenty friends per page: 41 friends give (40 / 20) + 1 = 3 pages, and with no
            // friends there is still one page.
            maxPage = ((Minigame.mTotalFriends - 1) / 20) + 1;
        }
        card.TotalPage = new Jalsato.Ville.DigitNum(maxPage, 3, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);

        card.PrevButton = card.NextButton = "ENABLED";
        // With a single page both buttons end up disabled.
        if (currentPage >= maxPage)
        {
            card.NextButton = "DISABLED";
        }
        if (currentPage <= 1)
        {
            card.PrevButton = "DISABLED";
        }
        card.Save();


        // リストの初期化
        int recordCnt = 0;
        PresentationWindowMenuMinigameFriendListModel.Truncate(false);

        // Minigameモージュールのメンバ変数へのリストのセットはUI表示だけの問題なので切り離して行う
        IEnumerable<MinigameFriendModel> friends = MinigameFriendModel.Find();
        foreach (MinigameFriendModel friend in friends)
        {
            PresentationWindowMenuMinigameFriendListModel record = PresentationWindowMenuMinigameFriendListModel.Get(recordCnt);
            record.Id = recordCnt++;
            record.UserId = friend.UserId;
            record.Level = new Jalsato.Ville.DigitNum(friend.Level, 2, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.LEFT);
            try
            {
                string srcstr = friend.Nickname;
                // The pattern matches printable ASCII and half-width katakana, so converted keeps
                // only the other characters and conv counts those twice; "abc" scores 3 and three
                // hiragana score 6.
                string pattern = @"[ -~\uFF61-\uFF9F]+";
                var converted = System.Text.RegularExpressions.Regex.Replace(srcstr, pattern, string.Empty);
                int conv = srcstr.Length + converted.Length;

                // Scores below 17 go to FriendName3, 17 to 20 to FriendName2, and 21 or more to
                // FriendName, so each record fills just one of the three name fields.
                if (conv < 17)
                {
                    record.FriendName3 = srcstr;
                }
                else if (conv < 21)
                {
                    record.FriendName2 = srcstr;
                }
                else
                {
                    record.FriendName = srcstr;
                }
            } catch (System.Exception e)
            {
                // If the replace throws, the raw nickname goes into FriendName and the error is
                // logged.
                record.FriendName = friend.Nickname;
                Jalsato.Ville.ErrorEngine.LogError("Miningame Helper Name Replace Failed {0} {1}", friend.Nickname, e.ToString());
            }
            record.Power = friend.Power.ToString();
            record.Speed = "SPEED" + friend.Speed.ToString();
            // The incentive flag is on for any nonzero incentive, while its point text is always
            // written.
            record.FriendIncentive = friend.Incentive != 0;
            record.FriendIncentivePoint = friend.Incentive.ToString();

            record.ListRarity = friend.Rarity;
            record.Stamp = string.Format("RARITY{0}", friend.Rarity);
            record.ThumbnailAnimal = new UIAnimalData(friend.AnimalMasterId, friend.Step, false, true, friend.AnimalCharmMasterId);

            //おすすめ表示OFF判定チェック
            int minigameMasterId = MinigameModel.Get().MinigameMasterId;
            MasterAnimalModel animal = MasterAnimalModel.Get(friend.AnimalMasterId);
            // The recommended plant is looked up again for every friend; First throws if the
            // current minigame has no type 1 plant row.
            int recommendedPlantId = MasterMinigamePlantModel.Find()
                .Where(i => i.MinigameMasterId == minigameMasterId && i.Type == 1)
                .Select(i => i.PlantMasterId)
                .First();
            if ( recommendedPlantId == animal.FavoritePlant1
                || recommendedPlantId == animal.FavoritePlant2
                || recommendedPlantId == animal.FavoritePlant3)
            {
                record.RecommendedIcon = true;
            }
            else
            {
                record.RecommendedIcon = false;
            }

            record.Save(false);
        }

        // recordCnt was advanced once per friend, so this is the number of records written.
        return recordCnt;
    }

    public long GetMinigameFriendId(int index)
    {
        // index is the record id assigned in Init, so this returns the user id of the friend on
        // that row.
        return PresentationWindowMenuMinigameFriendListModel.Get(index).UserId;
    }

    public void GoToLabel(string name)
    {
        lwf.lwf.rootMovie.GotoLabel(name);
    }

}
}

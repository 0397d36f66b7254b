/*
 * Prepares the heart popup: marks it shown, fills the two exchange values from the minigame
 * balance record and the player's gem stock, then saves.
 */
namespace Jalsato.Service.Eden
{
public class PresentationWindowMenuMinigameHeartModule: Jalsato.Ville.Module
{

    public void Init(object obj)
    {
        PresentationWindowMenuMinigameHeartModel card = PresentationWindowMenuMinigameHeartModel.Get();
        card.HeartPopup = "SHOW";
        // ExchangeMagicberry takes ExchangeHeartForGem and ExchangeHeart takes
        // RecoveryHeartForGem, each with a width argument of 4.
        card.ExchangeMagicberry =
            new Jalsato.Ville.DigitNum(MinigameBalanceModel.Get().ExchangeHeartForGem, 4, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.RIGHT);
        card.ExchangeHeart =
            new Jalsato.Ville.DigitNum(MinigameBalanceModel.Get().RecoveryHeartForGem, 4, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.RIGHT);
        card.MagicberryStock =
            new Jalsato.Ville.DigitNum(UserStatusModel.Get().Gem, 6, Ville.DigitNum.BlankDigitType.Blank, Ville.DigitNum.AlignType.RIGHT);
        card.Save();
    }
}
}

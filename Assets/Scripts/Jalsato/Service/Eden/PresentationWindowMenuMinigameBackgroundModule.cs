/*
 * Keeps the minigame background record: Init clears its movie-clip label and asset name, and
 * SetChange sets the label to "CHANGE" with the given asset name, saving each time.
 */
namespace Jalsato.Service.Eden
{
    public class PresentationWindowMenuMinigameBackgroundModule: Jalsato.Ville.Module
    {
        public void Init(object obj)
        {
            PresentationWindowMenuMinigameBackgroundModel table = PresentationWindowMenuMinigameBackgroundModel.Get();
            table.Mc = string.Empty;
            table.BgAssetName = string.Empty;
            table.Save();
        }

        public void SetChange(string bgAssetName)
        {
            PresentationWindowMenuMinigameBackgroundModel table = PresentationWindowMenuMinigameBackgroundModel.Get();
            table.Mc = "CHANGE";
            table.BgAssetName = bgAssetName;
            table.Save();
        }
    }
}

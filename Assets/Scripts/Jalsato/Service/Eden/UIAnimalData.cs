/*
 * Carries how to draw one animal in the UI: asset id, level defaulting to 3, a scale that always
 * starts at 1, animation and shadow flags, charm id, adult flag and image-dimension flag. Asking
 * to hide the shadow of an animating animal only logs a warning; the values are kept.
 */
namespace Jalsato.Service.Eden
{
    public class UIAnimalData
    {
        public int AssetId;
        public int Level;
        public float Scaling;
        public bool IsAnimating;
        public bool ShadowVisible;
        public int CharmId;
        public bool IsAdult;
        public bool UseImageDimension;

        public UIAnimalData(int pAssetId, int pLevel = 3, bool pIsAnimating = false, bool pShadowVisible = true, int animalCharmId = 0, bool isAdult = true, bool useImageDimension = false)
        {
            AssetId = pAssetId;
            Level = pLevel;
			Scaling = 1f;
            IsAnimating = pIsAnimating;
            ShadowVisible = pShadowVisible;
            CharmId = animalCharmId;
            IsAdult = isAdult;
            UseImageDimension = useImageDimension;

            if (IsAnimating && !ShadowVisible)
            {
                Ville.ErrorEngine.LogWarning("ShadowVisible is invalid because animal is animating");
            }
        }
    }
}

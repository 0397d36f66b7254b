/*
 * Holds a plant asset id; its display scale always starts at 1 and can be changed afterwards.
 */
namespace Jalsato.Service.Eden
{
    public class UIPlantData
    {
        public int AssetId;
        public float Scaling;

        public UIPlantData(int pAssetId)
        {
            AssetId = pAssetId;
            Scaling = 1f;
        }
    }
}

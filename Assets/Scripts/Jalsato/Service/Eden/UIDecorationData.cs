/*
 * Holds a decoration's asset id and display scale, with scale defaulting to 1.
 */
namespace Jalsato.Service.Eden
{
    public class UIDecorationData
    {
        public int AssetId;
        public float Scaling;

        public UIDecorationData(int assetId, float scaling = 1f)
        {
            AssetId = assetId;
            Scaling = scaling;
        }
    }
}

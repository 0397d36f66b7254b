/*
 * Pairs a banner name with its id; both are set at construction and stay publicly writable.
 */
namespace Jalsato.Service.Eden
{
    public class UIEdenBannerData
    {
        public UIEdenBannerData(string bannerName, int bannerId)
        {	
			this.BannerName = bannerName;
			this.BannerId = bannerId;
		}
		
		public string BannerName{ get; set; }
		public int BannerId{ get; set; }
    }
}

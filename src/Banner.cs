using UnityEngine;
using GoogleMobileAds.Api;

public class Banner : MonoBehaviour
{
    BannerView bannerView;
    // Start is called before the first frame update
    void Start()
    {
        showBannerAd();
    }
    private void showBannerAd()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";
        AdRequest request = new AdRequest.Builder().Build();
        // Anchored to the top; the view is kept so that it goes with this component.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        bannerView.LoadAd(request);
    }
    void OnDestroy()
    {
        bannerView.Destroy();
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}

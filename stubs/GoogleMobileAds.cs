// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): an ad service that is not
// rebuilt. Only the types that the client interfaces in src/GoogleMobileAds/Common name.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}

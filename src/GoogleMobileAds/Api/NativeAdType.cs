/*
 * Native ad kinds; CustomTemplate, valued zero, is the only one.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}

/*
 * Enumerates the ad parser kinds, each pinned to an explicit numeric code from 1 to 6.
 */
namespace SEM.AdParser
{
    public enum AdParserType 
    { 
        BaiduAllAd = 1, 
        BaiduAutoBidAd = 2, 
        BaiduMobileAd = 3, 
        SougouAutoBidAd = 4,
        BaiduPcMedical = 5,
        BaiduMobileMedical =6
    };

}

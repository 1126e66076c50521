/*
 * Reports the running platform and maps it to a currency group. CurrentPlatformType always returns
 * ANDROID_GOOGLE, so CurrentCurrencyGroup always yields ANDROID. The other cases pair IOS with
 * IOS, ANDROID_DMM and PC_WEBGL_DMM with DMM, and anything else with COMMON.
 */
namespace CalbeTia
{
    public static class PlatformInfo
    {
        public static PlatformType CurrentPlatformType
        {
            get
            {
                return PlatformType.ANDROID_GOOGLE;
            }
        }

        public static CurrencyGroup CurrentCurrencyGroup
        {
            get
            {
                switch (CurrentPlatformType)
                {
                    case PlatformType.ANDROID_GOOGLE:
                        return CurrencyGroup.ANDROID;
                    case PlatformType.IOS:
                        return CurrencyGroup.IOS;
                    case PlatformType.ANDROID_DMM:
                    case PlatformType.PC_WEBGL_DMM:
                        return CurrencyGroup.DMM;
                    default:
                        return CurrencyGroup.COMMON;
                }
            }
        }
    }
}

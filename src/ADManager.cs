using UnityEngine;

public class ADManager
{
    private static ADManager _instance = null;
    public static ADManager instance {
        get {
            if(_instance == null) {
                _instance = new ADManager();
            }
            return _instance;
        }
    }

    public void ShowNativeIconAD(Rect rect)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
#if UNITY_IOS
            AdAdapter.getInstance().showNativeIconAd("icon", (int)(rect.position.x * NativeAppspecial.scaleRate),
            (int)(rect.position.y * NativeAppspecial.scaleRate), (int)(rect.width * NativeAppspecial.scaleRate), (int)(rect.height * NativeAppspecial.scaleRate));
#else
            AdAdapter.getInstance().showNativeIconAd("icon", (int)(rect.position.x), (int)(rect.position.y 
            ), (int)(rect.width ), (int)(rect.height));
#endif

        }
    }

    public void HideNativeIconAD()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().hideNativeIconAd();
        }
    }


    public void Showbanner()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showBanner(AdAdapter.POSITION.TOP_CENTER, "main");
        }
    }

    public void Hidebanner()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
        }
    }

    public bool HasRewardAd(string eventType = "free")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if(AdAdapter.getInstance().hasRewardAd(eventType) != AdAdapter.AdType.NONE)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void showRewardAd(string eventType = "free")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if(AdAdapter.getInstance().hasRewardAd(eventType) != AdAdapter.AdType.NONE)
            {
                AdAdapter.getInstance().showRewardAd(eventType);
            }
        }
    }

    public void showInterstital(string eventType = "main")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showInterstitial(eventType);
        }
    }

    private void DG()
    {

    }

    public bool IncludeAd()
    {
        if ( (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
        {
            return AdAdapter.getInstance().includeAd();
        }
        else
        {
            return false;
        }
    }

    public bool AdRemoved()
    {
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
        {
            return AdAdapter.getInstance().adRemoved();
        }
        else
        {
            return false;
        }
    }

    public bool ShowAdTip()
    {
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
        {
            return AdAdapter.getInstance().showAdTip();
        }
        else
        {
            return false;
        }
    }

    public float GetNoAdAmount()
    {
        if( (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
        {
            return AdAdapter.getInstance().getNoAdAmount();
        }
        else
        {
            return 0;
        }
    }

    public float GetPayAmount()
    {
        if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer))
        {
            return AdAdapter.getInstance().getPayAmount();
        }
        else
        {
            return 0;
        }
    }

    public void ShowNativeAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showNativeAd(eventType);
        }
    }

    public void ShowNativeAd2(string eventType, Rect rect)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            
#if UNITY_IOS
            AdAdapter.getInstance().showNativeAd2(eventType,(int) (rect.position.x*NativeAppspecial.scaleRate),
            (int) (rect.position.y*NativeAppspecial.scaleRate), (int)(rect.width * NativeAppspecial.scaleRate), (int) (rect.height * NativeAppspecial.scaleRate));
#else
            AdAdapter.getInstance().showNativeAd2(eventType, (int)(rect.position.x), (int)(rect.position.y ),
            (int)(rect.width ), (int)(rect.height));

#endif

        }
    }

    public void ShowNativeAd3(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showNativeAd3(eventType);
        }
    }

    public void HideNativeAd()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().hideNativeAd();
        }
    }

    public void ShowInterstitialVideoAd(string eventType = "main")
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().showInterstitialVideoAd(eventType);
        }
    }

    public void CloseAd(string eventType)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AdAdapter.getInstance().closeAd(eventType);
        }
    }

    public void SetNativeAdSize(int w, int h)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

            AdAdapter.getInstance().setNativeAdSize(w, h);
        }
    }
}

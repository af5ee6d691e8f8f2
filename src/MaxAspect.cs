/*
 * On two matching device models, or when the test flag is set, drives the AspectRatioFitter's
 * width from its height, using the screen aspect capped at _maxAspect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof(AspectRatioFitter))]
public class MaxAspect : MonoBehaviour {

    [SerializeField] float _maxAspect = 2;
    [SerializeField] bool _testAsIphoneX;

    AspectRatioFitter _fitter;
    
    void Awake()
	{
		string device = SystemInfo.deviceModel.ToLower();
		device = device.Trim();
		
		bool isIphoneX = false;
		
		if (device.Contains("iphone10,6") || device.Contains("iphone10,3"))
		{
		    isIphoneX = true;
		}
        
        if(isIphoneX || _testAsIphoneX)
        {
			_fitter = GetComponent<AspectRatioFitter>();
            _fitter.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;

            float deviceAspect = (float)Screen.width / (float)Screen.height;
            // A 2400x1000 screen gives 2.4, which the default cap reduces to 2.
            _fitter.aspectRatio = Mathf.Min(_maxAspect, deviceAspect);
        }
    }
}
